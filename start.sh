#!/usr/bin/env bash
# Builds the service and starts it with all it needs, on 127.0.0.1: PostgreSQL with db/schema.sql loaded, the stand-ins
# in stubs/ (portal API :8091, Firebase :8092) and the host (fastcgi-mono-server4 :9000 behind nginx :8080).
# Run again to restart after a change. Prints the service's URL.
set -euo pipefail
root=$(cd "$(dirname "$0")" && pwd)
run=$root/.run
mkdir -p "$run"
db="host=127.0.0.1 port=5432 dbname=sfa user=sfa password=sfa"

dotnet build "$root/src/SFAWebService.csproj" -nologo -v q >"$run/build.log" || { cat "$run/build.log"; exit 1; }

pg=$(ls /etc/postgresql | sort -n | tail -1)
pg_ctlcluster "$pg" main status >/dev/null || pg_ctlcluster "$pg" main start
as_postgres() { su postgres -c "psql -qtA -c \"$1\""; }
[ "$(as_postgres "SELECT 1 FROM pg_roles WHERE rolname = 'sfa'")" = 1 ] || as_postgres "CREATE ROLE sfa LOGIN PASSWORD 'sfa'"
[ "$(as_postgres "SELECT 1 FROM pg_database WHERE datname = 'sfa'")" = 1 ] || as_postgres "CREATE DATABASE sfa OWNER sfa"
PGOPTIONS="-c client_min_messages=warning" psql -q "$db" -v ON_ERROR_STOP=1 -f "$root/db/schema.sql" >/dev/null

# stop an earlier start, of this checkout or another
pkill -f "stubs/(portal|firebase).py" || true
pkill -f "fastcgi-mono-server4.*127.0.0.1:9000" || true
pkill -f "nginx -c .*/.run/nginx.conf" || true
sleep 1
/usr/bin/python3 "$root/stubs/portal.py" 8091 "$db" >"$run/portal.log" 2>&1 &
/usr/bin/python3 "$root/stubs/firebase.py" 8092 >"$run/firebase.log" 2>&1 &
MONO_IOMAP=all fastcgi-mono-server4 /applications=/:"$root/src/" /socket=tcp:127.0.0.1:9000 >"$run/fastcgi.log" 2>&1 &
cat >"$run/nginx.conf" <<CONF
user root;
daemon off;
pid $run/nginx.pid;
error_log $run/nginx.log;
events {}
http {
  access_log off;
  client_max_body_size 50m;
  server {
    listen 127.0.0.1:8080;
    root $root/src;
    location / {
      fastcgi_pass 127.0.0.1:9000;
      include /etc/nginx/fastcgi_params;
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_param PATH_INFO "";
    }
  }
}
CONF
nginx -c "$run/nginx.conf" >"$run/nginx.out" 2>&1 &

url=http://127.0.0.1:8080/Service1.asmx
token=$(printf %s "$(date +%Y/%-m/%-d)" | base64)
for _ in $(seq 120); do
  curl -sf "$url/CheckConnection?name=x&DbEngine=HANA&Token=$token&CompanyName=E" >/dev/null && { echo "$url"; exit 0; }
  sleep 1
done
echo "the service did not answer; see $run/fastcgi.log" >&2
exit 1
