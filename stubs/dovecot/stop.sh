#!/bin/bash
# Stops the private dovecot instance that start.sh started under $WLM_IMAP_ROOT
# (default /tmp/wlm-imap). Only the master process named in that instance's pid file is
# stopped; the system dovecot is left alone. Does nothing when no such instance runs.
set -uo pipefail

ROOT="${WLM_IMAP_ROOT:-/tmp/wlm-imap}"
PIDFILE="$ROOT/run/master.pid"

if [ ! -f "$PIDFILE" ]; then
    echo "no instance under $ROOT"
    exit 0
fi

PID="$(cat "$PIDFILE" 2>/dev/null || true)"
if [[ "$PID" =~ ^[0-9]+$ ]] && kill -0 "$PID" 2>/dev/null \
    && grep -q dovecot "/proc/$PID/comm" 2>/dev/null; then
    kill -TERM "$PID"
    for _ in $(seq 1 50); do
        kill -0 "$PID" 2>/dev/null || break
        sleep 0.1
    done
    if kill -0 "$PID" 2>/dev/null; then
        kill -KILL "$PID" 2>/dev/null || true
    fi
    echo "stopped dovecot $PID"
else
    echo "no running instance under $ROOT"
fi
rm -f "$PIDFILE"
exit 0
