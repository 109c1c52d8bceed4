#!/usr/bin/env bash
# Stops what ./start.sh began: nginx, fastcgi-mono-server4, and PostgreSQL if the start brought it up.
cd "$(dirname "$0")"
run=$(pwd)/.run
[ -f "$run/nginx.pid" ] && nginx -c "$run/nginx.conf" -p "$run" -s stop 2>/dev/null
if [ -f "$run/fastcgi.pid" ]; then
    kill "$(cat "$run/fastcgi.pid")" 2>/dev/null
    rm -f "$run/fastcgi.pid"
fi
[ "${1:-}" = "--web-only" ] && exit 0
if [ -f "$run/pg_started" ]; then
    read -r ver cluster < "$run/pg_started"
    pg_ctlcluster "$ver" "$cluster" stop
    rm -f "$run/pg_started"
fi
exit 0
