#!/bin/bash
# Stand-in for the serial line and the robot controller: a socat pseudo-terminal pair (the program
# opens /tmp/ttyDEF0, the device sits on /tmp/ttyDEF1) and stubs/device.py, a pymodbus slave.
# Runs CMD... with the modem-line shim preloaded, stops both processes and exits with CMD's status.
stubs=$(cd "$(dirname "$0")" && pwd)
shim=$(mktemp -d)
gcc -shared -fPIC -o "$shim/ptyshim.so" "$stubs/ptyshim.c" -ldl || exit 1
socat pty,raw,echo=0,link=/tmp/ttyDEF0 pty,raw,echo=0,link=/tmp/ttyDEF1 &
line=$!
for i in $(seq 50); do [ -e /tmp/ttyDEF0 ] && [ -e /tmp/ttyDEF1 ] && break; sleep 0.1; done
/usr/bin/python3 "$stubs/device.py" /tmp/ttyDEF1 &
device=$!
sleep 2
LD_PRELOAD="$shim/ptyshim.so" "$@"
status=$?
kill $device $line
wait $device $line 2>/dev/null
rm -r "$shim"
exit $status
