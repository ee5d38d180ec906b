#!/usr/bin/env bash
# Starts the database and the site (README.md); `./start.sh test` then runs the tests.
set -e
cd "$(dirname "$0")"
PORT=${PORT:-8080}
service postgresql start
su postgres -c "psql -tAc \"SELECT 1 FROM pg_roles WHERE rolname = 'passion'\"" | grep -q 1 ||
    su postgres -c "psql -c \"CREATE ROLE passion LOGIN PASSWORD 'passion'\""
export PGPASSWORD=passion
for db in passion passion_connect; do
    if su postgres -c "createdb -O passion $db" 2>/dev/null; then psql -q -h 127.0.0.1 -U passion -d $db -f db/schema.sql; fi
done
dotnet build src/PasSionDvDsTorE.csproj
pkill -f fastcgi-mono-server4 && while ss -tan | grep -q '127.0.0.1:9000 '; do sleep 1; done
[ -f /tmp/passion-nginx/nginx.pid ] && kill "$(cat /tmp/passion-nginx/nginx.pid)" 2>/dev/null || true
mkdir -p /tmp/passion-nginx
sed -e "s|PORT|$PORT|" -e "s|SRC|$PWD/src|" nginx.conf > /tmp/passion-nginx/nginx.conf
nohup fastcgi-mono-server4 /applications=/:"$PWD/src/" /socket=tcp:127.0.0.1:9000 > /tmp/passion-nginx/mono.log 2>&1 &
nginx -c /tmp/passion-nginx/nginx.conf
for i in $(seq 90); do curl -sf "http://127.0.0.1:$PORT/Home/contact" > /dev/null && break; sleep 2; done
echo "The store is at http://127.0.0.1:$PORT/"
if [ "$1" = test ]; then
    psql -q -h 127.0.0.1 -U passion -d passion -f tests/data.sql
    SITE="http://127.0.0.1:$PORT/" dotnet test tests
fi
