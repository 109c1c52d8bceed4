#!/usr/bin/env bash
# Starts ElsaLix: builds if needed, brings up PostgreSQL with the elsalix database, then fastcgi-mono-server4
# serving Branonor.ElsaLix.Web/src behind nginx on 127.0.0.1:$ELSALIX_PORT (default 8080). ./stop.sh ends it.
# ELSALIX_DATABASE names another database for the site (the tests start it on theirs).
set -euo pipefail
cd "$(dirname "$0")"
root=$(pwd)
port=${ELSALIX_PORT:-8080}
fcgi_port=${ELSALIX_FASTCGI_PORT:-9000}
run=$root/.run
mkdir -p "$run" /tmp/elsalix/mail
pg_was_up=$(pg_lsclusters --no-header 2>/dev/null | awk '$4 == "online" {print "yes"; exit}')
scripts/deps.sh
[ -n "$pg_was_up" ] || pg_lsclusters --no-header | awk '{print $1, $2; exit}' > "$run/pg_started"
scripts/db.sh "${ELSALIX_DATABASE:-elsalix}"
if [ ! -f Branonor.ElsaLix.Web/src/bin/Branonor.ElsaLix.Web.dll ]; then
    dotnet build ElsaLix.sln -nologo -v q -clp:ErrorsOnly
fi
"$root/stop.sh" --web-only >/dev/null 2>&1 || true
MONO_IOMAP=all nohup fastcgi-mono-server4 /applications=/:"$root/Branonor.ElsaLix.Web/src" \
    /socket=tcp:127.0.0.1:"$fcgi_port" /loglevels=Standard /logfile="$run/fastcgi.log" > "$run/fastcgi.out" 2>&1 &
echo $! > "$run/fastcgi.pid"
cat > "$run/nginx.conf" <<CONF
worker_processes 1;
pid $run/nginx.pid;
error_log $run/nginx-error.log;
events { worker_connections 256; }
http {
    access_log $run/nginx-access.log;
    client_max_body_size 100m;
    client_body_temp_path $run/tmp;
    fastcgi_temp_path $run/tmp;
    proxy_temp_path $run/tmp;
    server {
        listen 127.0.0.1:$port;
        location / {
            include /etc/nginx/fastcgi_params;
            fastcgi_param PATH_INFO "";
            fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
            fastcgi_read_timeout 300;
            root $root/Branonor.ElsaLix.Web/src;
            fastcgi_index Default.aspx;
            fastcgi_pass 127.0.0.1:$fcgi_port;
        }
    }
}
CONF
mkdir -p "$run/tmp"
nginx -c "$run/nginx.conf" -p "$run"
for i in $(seq 1 60); do
    code=$(curl -s -o /dev/null -w '%{http_code}' "http://127.0.0.1:$port/" || true)
    if [ -n "$code" ] && [ "$code" != "000" ] && [ "$code" != "502" ]; then break; fi
    sleep 1
done
echo "ElsaLix is at http://127.0.0.1:$port/"
