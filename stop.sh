#!/bin/bash
# Stops what run.sh started: nginx, both fastcgi servers, the SMTP sink, the MSN stand-in, the SQL Server stand-in and PostgreSQL.
ROOT="$(cd "$(dirname "$0")" && pwd)"
DATA="$ROOT/.data"
for f in nginx/nginx fastcgi-site fastcgi-testapp smtp; do
  if [ -f "$DATA/$f.pid" ]; then kill "$(cat "$DATA/$f.pid")" 2>/dev/null; rm -f "$DATA/$f.pid"; fi
done
"$ROOT/stubs/MSN/stop.sh"
[ -x "$ROOT/stubs/SqlServer/stop.sh" ] && "$ROOT/stubs/SqlServer/stop.sh"
exit 0
