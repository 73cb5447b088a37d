#!/bin/bash
# Starts the site: PostgreSQL and the SQL Server stand-in, the schema on first start, the SMTP sink (mails in .data/mail/new), the MSN stand-in (stubs/MSN, 127.0.0.1:1863),
# fastcgi-mono-server4 for the site (tcp 9000) and the test app (tcp 9001), nginx (http://127.0.0.1:8080/ and :8081/).
set -e
ROOT="$(cd "$(dirname "$0")" && pwd)"
DATA="$ROOT/.data"
cd "$ROOT"
mkdir -p "$DATA/nginx"
[ -f SollaDor.Web/src/bin/SollaDor.Web.dll ] || ./build.sh
# The schema, procedures and seed rows are loaded when the database is created (first start), before the stand-in starts.
DB=SollaDor.SQLServer/db
stubs/SqlServer/start.sh $DB/schema.sql $(ls $DB/*.sql | grep -v -e /schema.sql -e /seed.sql) $DB/seed.sql
start() {
  local name=$1; shift
  if [ -f "$DATA/$name.pid" ] && kill -0 "$(cat "$DATA/$name.pid")" 2>/dev/null; then return; fi
  nohup "$@" >"$DATA/$name.log" 2>&1 &
  echo $! >"$DATA/$name.pid"
}
[ -f "$DATA/msn.pid" ] && kill -0 "$(cat "$DATA/msn.pid")" 2>/dev/null || stubs/MSN/start.sh
start smtp /usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:2525 -c aiosmtpd.handlers.Mailbox "$DATA/mail"
start fastcgi-site fastcgi-mono-server4 --applications=/:"$ROOT/SollaDor.Web/src" --socket=tcp:127.0.0.1:9000
start fastcgi-testapp fastcgi-mono-server4 --applications=/:"$ROOT/testapp/src" --socket=tcp:127.0.0.1:9001
if ! { [ -f "$DATA/nginx/nginx.pid" ] && kill -0 "$(cat "$DATA/nginx/nginx.pid")" 2>/dev/null; }; then
  nginx -p "$ROOT/" -c host/nginx.conf -e .data/nginx/error.log
fi
for i in $(seq 120); do
  code=$(curl -s -o /dev/null -w '%{http_code}' http://127.0.0.1:8080/ || true)
  [ "$code" != "000" ] && [ "$code" != "502" ] && exit 0
  sleep 1
done
echo "the site did not answer at http://127.0.0.1:8080/; see $DATA/fastcgi-site.log and $DATA/nginx/error.log" >&2
exit 1
