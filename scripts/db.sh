#!/usr/bin/env bash
# usage: scripts/db.sh DATABASE [--fresh]
# Creates the database and loads the schema (Branonor.ElsaLix.Business/src/Database/*.sql, in name order) when it
# has none yet; --fresh drops it first.
set -euo pipefail
cd "$(dirname "$0")/.."
db=$1
if [ "${2:-}" = "--fresh" ]; then
    runuser -u postgres -- dropdb --if-exists "$db"
fi
if ! runuser -u postgres -- psql -lqt | cut -d'|' -f1 | grep -qw "$db"; then
    runuser -u postgres -- createdb -O elsalix "$db"
fi
export PGPASSWORD=elsalix
loaded=$(psql -h 127.0.0.1 -U elsalix -d "$db" -tAc "SELECT count(*) FROM pg_tables WHERE schemaname = 'public'")
if [ "$loaded" = "0" ]; then
    for f in Branonor.ElsaLix.Business/src/Database/*.sql; do
        [ -e "$f" ] || continue
        psql -q -h 127.0.0.1 -U elsalix -d "$db" -v ON_ERROR_STOP=1 -f "$f" >/dev/null
    done
fi
