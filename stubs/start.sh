#!/bin/bash
# Starts the wizard under Mono with the stand-ins it needs: CUPS (stubs/cups-start.sh), the
# stand-in printer (stubs/PrinterStandIn, installed and answering while the wizard runs) and the
# printer-properties command (stubs/rundll32, put on PATH).
# Usage: stubs/start.sh [stand-in printer options] [-- wizard options]
#   e.g. stubs/start.sh --model kpm300h --usb -- /log:5
set -e
root=$(cd "$(dirname "$0")/.." && pwd)
bin="$root/src/bin/Debug/net48"

printer=()
while [ $# -gt 0 ] && [ "$1" != "--" ]; do printer+=("$1"); shift; done
[ "$1" = "--" ] && shift

bash "$root/stubs/cups-start.sh" || echo "start.sh: CUPS is not running, the test page will not print" >&2

# The printer's port is made in the wizard's folder, where the wizard runs.
log="$bin/PrinterStandIn.log"
: > "$log"
mono "$root/stubs/PrinterStandIn/bin/Debug/net48/PrinterStandIn.exe" install --dir "$bin" "${printer[@]}" > "$log" 2>&1 &
standin=$!
tail -f "$log" &
tailer=$!
trap 'kill $standin $tailer 2>/dev/null' EXIT
until grep -q '^ready:' "$log"; do
    kill -0 $standin 2>/dev/null || exit 1
    sleep 0.2
done

cd "$bin"
PATH="$root/stubs:$PATH" mono RenraRix.exe "$@"
