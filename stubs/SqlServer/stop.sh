#!/bin/bash
# Stops the SQL Server stand-in and its PostgreSQL.
HERE="$(cd "$(dirname "$0")" && pwd)"
ROOT="$(cd "$HERE/../.." && pwd)"
PIDFILE="$ROOT/.data/sqlserver.pid"
if [ -f "$PIDFILE" ]; then kill "$(cat "$PIDFILE")" 2>/dev/null; rm -f "$PIDFILE"; fi
[ -f "$ROOT/.data/pg/PG_VERSION" ] && runuser -u postgres -- /usr/lib/postgresql/15/bin/pg_ctl -D "$ROOT/.data/pg" -m fast -w stop >/dev/null 2>&1
exit 0
