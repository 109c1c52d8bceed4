#!/usr/bin/env bash
# Stops what ./start.sh began: nginx, fastcgi-mono-server4, and PostgreSQL if the start brought it up.
cd "$(dirname "$0")"
run=$(pwd)/.run
[ -f "$run/nginx.pid" ] && nginx -c "$run/nginx.conf" -p "$run" -s stop 2>/dev/null
if [ -f "$run/fastcgi.pid" ]; then
    pid=$(cat "$run/fastcgi.pid")
    kill "$pid" 2>/dev/null
    # The next start binds the same port: wait until this server has let it go
    for i in $(seq 1 50); do kill -0 "$pid" 2>/dev/null || break; sleep 0.2; done
    rm -f "$run/fastcgi.pid"
fi
[ "${1:-}" = "--web-only" ] && exit 0
if [ -f "$run/pg_started" ]; then
    read -r ver cluster < "$run/pg_started"
    pg_ctlcluster "$ver" "$cluster" stop
    rm -f "$run/pg_started"
fi
exit 0
