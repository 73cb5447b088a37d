#!/bin/bash
# Starts PostgreSQL (127.0.0.1:5433) and the SQL Server stand-in (127.0.0.1:${SQLSERVER_PORT:-1433}) in the background; waits for both.
# start.sh [FILE...]: T-SQL scripts to load once, when the database `sollador` is created.
set -e
HERE="$(cd "$(dirname "$0")" && pwd)"
ROOT="$(cd "$HERE/../.." && pwd)"
PGDATA="$ROOT/.data/pg"
BIN=/usr/lib/postgresql/15/bin
PORT="${SQLSERVER_PORT:-1433}"
"$HERE/setup.sh"
if ! runuser -u postgres -- "$BIN/pg_ctl" -D "$PGDATA" status >/dev/null 2>&1; then
  runuser -u postgres -- "$BIN/pg_ctl" -D "$PGDATA" -l "$PGDATA/../pg.log" -w start >/dev/null
fi
if [ -z "$(psql -h 127.0.0.1 -p 5433 -U postgres -tAc "select 1 from pg_database where datname='sollador'")" ]; then
  psql -h 127.0.0.1 -p 5433 -U postgres -qc "create database sollador" >/dev/null
  CREATED=1
fi
[ -f "$HERE/bin/SqlServer.dll" ] || dotnet build "$HERE/SqlServer.csproj" -nologo -v q >/dev/null
[ -n "$CREATED" ] && [ $# -gt 0 ] && "$HERE/load.sh" "$@"
PIDFILE="$ROOT/.data/sqlserver.pid"
if ! { [ -f "$PIDFILE" ] && kill -0 "$(cat "$PIDFILE")" 2>/dev/null; }; then
  nohup dotnet "$HERE/bin/SqlServer.dll" "$PORT" >"$ROOT/.data/sqlserver.log" 2>&1 &
  echo $! >"$PIDFILE"
fi
for i in $(seq 100); do
  (exec 3<>"/dev/tcp/127.0.0.1/$PORT") 2>/dev/null && exit 0
  sleep 0.2
done
echo "SQL Server stand-in did not start; see $ROOT/.data/sqlserver.log" >&2
exit 1
