#!/bin/bash
# Runs T-SQL script files (batches separated by GO) against the stand-in's PostgreSQL database: ./load.sh FILE...
# Needs PostgreSQL running (start.sh).
HERE="$(cd "$(dirname "$0")" && pwd)"
[ -f "$HERE/bin/SqlServer.dll" ] || dotnet build "$HERE/SqlServer.csproj" -nologo -v q >/dev/null
exec dotnet "$HERE/bin/SqlServer.dll" --load "$@"
