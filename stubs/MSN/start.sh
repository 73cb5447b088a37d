#!/bin/sh
# Starts the MSN stand-in on 127.0.0.1:1863; pid in /work/main/.data/msn.pid, log in /work/main/.data/msn.log.
DIR=$(cd "$(dirname "$0")" && pwd)
DATA="$DIR/../../.data"
mkdir -p "$DATA"
nohup /usr/bin/python3 "$DIR/msn.py" >"$DATA/msn.log" 2>&1 &
echo $! >"$DATA/msn.pid"
