#!/bin/bash
# Creates the PostgreSQL cluster of the SQL Server stand-in in .data/pg (git-ignored), once. Runs as root; PostgreSQL runs as `postgres`.
set -e
ROOT="$(cd "$(dirname "$0")/../.." && pwd)"
PGDATA="$ROOT/.data/pg"
BIN=/usr/lib/postgresql/15/bin
[ -f "$PGDATA/PG_VERSION" ] && exit 0
mkdir -p "$PGDATA"
# PostgreSQL runs as postgres, which must be able to reach the project's folder.
runuser -u postgres -- test -x "$ROOT" || { d="$ROOT"; while [ "$d" != / ]; do chmod o+x "$d"; d="$(dirname "$d")"; done; }
chown postgres "$ROOT/.data" "$PGDATA"
chmod 700 "$PGDATA"
runuser -u postgres -- "$BIN/initdb" -D "$PGDATA" -U postgres --auth=trust -E UTF8 --locale=C.UTF-8 >/dev/null
cat >> "$PGDATA/postgresql.conf" <<CONF
listen_addresses = '127.0.0.1'
port = 5433
unix_socket_directories = '$PGDATA'
fsync = off
max_connections = 300
datestyle = 'iso, mdy'
CONF
