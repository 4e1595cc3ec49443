#!/bin/bash
# Builds the program and runs all tests under Mono and Xvfb. The serial tests open a socat pty pair,
# which Mono's SerialPort accepts only with the ioctl shim of stubs/device preloaded.
set -e
cd "$(dirname "$0")/.."
shim=$(mktemp -d)/libptyshim.so
gcc -shared -fPIC -o "$shim" stubs/device/ptyshim.c -ldl
dotnet build tests/CallaRen.Tests -nologo -v q
MONO_IOMAP=all LD_PRELOAD="$shim" xvfb-run -a dotnet test tests/CallaRen.Tests --no-build -nologo
