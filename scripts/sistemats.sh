#!/usr/bin/env bash
# Starts the Sistema TS stand-in (stubs/SistemaTS, built into bin/SistemaTS with the solution) in the background on
# 127.0.0.1:58730, with its submissions in .work/sistemats and its log in .work/sistemats.log, unless it already
# answers there; a server this script started from an older build is stopped (by its pid) and started anew.
# Returns when the port answers.
set -e
cd "$(dirname "$0")/.."
port=58730
exe=bin/SistemaTS/SistemaTS.exe
pidfile=.work/sistemats.pid
mkdir -p .work
answers() { (exec 3<>"/dev/tcp/127.0.0.1/$port") 2>/dev/null; }
if [ -f "$pidfile" ] && [ "$exe" -nt "$pidfile" ]; then
    pid=$(cat "$pidfile")
    if grep -qs SistemaTS.exe "/proc/$pid/cmdline"; then
        kill "$pid"
        for i in $(seq 50); do answers || break; sleep 0.2; done
    fi
fi
answers && exit 0
nohup mono "$exe" "$PWD/.work/sistemats" >>.work/sistemats.log 2>&1 </dev/null &
echo $! >"$pidfile"
for i in $(seq 100); do answers && exit 0; sleep 0.2; done
echo "The Sistema TS stand-in does not answer on 127.0.0.1:$port (see .work/sistemats.log)" >&2
exit 1
