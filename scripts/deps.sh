#!/usr/bin/env bash
# Installs what the build, the tests and the start need (idempotent), and brings up PostgreSQL; the tests call it with
# --browser.
set -euo pipefail
need=()
command -v mono >/dev/null 2>&1 || need+=(mono-complete)
command -v fastcgi-mono-server4 >/dev/null 2>&1 || need+=(mono-fastcgi-server4)
command -v nginx >/dev/null 2>&1 || need+=(nginx-light)
command -v pg_ctlcluster >/dev/null 2>&1 || need+=(postgresql)
command -v git >/dev/null 2>&1 || need+=(git)
# --browser: headless chromium and its driver, for the tests that run a page's script in the browser
if [ "${1:-}" = "--browser" ]; then
    command -v chromium >/dev/null 2>&1 || need+=(chromium)
    command -v chromedriver >/dev/null 2>&1 || need+=(chromium-driver)
fi
if [ ${#need[@]} -gt 0 ]; then
    export DEBIAN_FRONTEND=noninteractive
    apt-get update -qq
    apt-get install -y -qq "${need[@]}" >/dev/null
fi
# PostgreSQL: the first cluster, started when down
read -r pgver pgcluster pgstatus < <(pg_lsclusters --no-header | awk '{print $1, $2, $4; exit}')
if [ -z "${pgver:-}" ]; then
    pg_createcluster --start "$(ls /usr/lib/postgresql | sort -n | tail -1)" main >/dev/null
    read -r pgver pgcluster pgstatus < <(pg_lsclusters --no-header | awk '{print $1, $2, $4; exit}')
fi
if [ "$pgstatus" != "online" ]; then
    pg_ctlcluster "$pgver" "$pgcluster" start
fi
runuser -u postgres -- psql -q -c "DO \$\$BEGIN IF NOT EXISTS (SELECT FROM pg_roles WHERE rolname='elsalix') THEN CREATE ROLE elsalix LOGIN PASSWORD 'elsalix' CREATEDB; END IF; END\$\$;" >/dev/null
