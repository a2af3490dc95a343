#!/usr/bin/env bash
# Builds everything and runs every test: under Xvfb, with the serial shim preloaded, and with the
# program's user settings kept in a folder of their own.
set -eu
top=$(cd "$(dirname "$0")/.." && pwd)
gcc -shared -fPIC -O2 -o "$top/stubs/serial/ptyshim.so" "$top/stubs/serial/ptyshim.c" -ldl
dotnet build "$top/LorriRel.sln" -v q -nologo
settings=$(mktemp -d)
trap 'rm -rf "$settings"' EXIT
XDG_DATA_HOME=$settings LD_PRELOAD="$top/stubs/serial/ptyshim.so" \
    xvfb-run -a dotnet test "$top/tests/LorriRel.Tests" --no-build --nologo
