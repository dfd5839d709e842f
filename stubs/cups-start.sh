#!/bin/sh
# Printing stand-in: starts CUPS (cupsd, the real print system that Mono's PrintDocument uses
# through libcups) in the background, so that a queue made with
# `lpadmin -p NAME -E -v file:///dev/null` accepts jobs. It also allows file devices
# (FileDevice Yes), which a queue printing to a file other than /dev/null needs.
# Run as root; running it again does no harm.
set -e
export LC_ALL=C
conf=/etc/cups/cups-files.conf

changed=0
if ! grep -q '^FileDevice Yes' "$conf"; then
    echo 'FileDevice Yes' >> "$conf"
    changed=1
fi

if lpstat -r 2>/dev/null | grep -qx 'scheduler is running'; then
    # A running scheduler reads the changed configuration again on SIGHUP.
    if [ "$changed" = 1 ]; then
        kill -HUP "$(cat /run/cups/cupsd.pid)"
        sleep 1
    fi
else
    # Without -f, cupsd detaches and runs in the background.
    cupsd
fi

i=0
until lpstat -r 2>/dev/null | grep -qx 'scheduler is running'; do
    i=$((i + 1))
    if [ "$i" -gt 50 ]; then
        echo "cups-start.sh: cupsd did not start" >&2
        exit 1
    fi
    sleep 0.2
done
