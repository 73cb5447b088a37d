#!/bin/sh
# Stops the MSN stand-in started by start.sh.
PID="$(cd "$(dirname "$0")" && pwd)/../../.data/msn.pid"
[ -f "$PID" ] && kill "$(cat "$PID")" && rm -f "$PID"
