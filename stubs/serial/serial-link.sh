#!/usr/bin/env bash
# Stand-in for a serial cable to a radio: a pty linked as COM<N> in FOLDER, bridged by socat to an
# AT radio of stubs/Devices on TCP 14001 at ADDRESS. The link is made again each time the program
# closes the port. Also builds ptyshim.so, which the program needs in LD_PRELOAD to open a pty.
# usage: serial-link.sh FOLDER N ADDRESS
set -eu
here=$(cd "$(dirname "$0")" && pwd)
[ "$here/ptyshim.so" -nt "$here/ptyshim.c" ] || gcc -shared -fPIC -O2 -o "$here/ptyshim.so" "$here/ptyshim.c" -ldl
while true; do
    socat "pty,raw,echo=0,link=$1/COM$2" "tcp:$3:14001" || sleep 1
done
