#!/usr/bin/env bash
# Builds everything, the controller stand-in and its pty library included, and runs all tests under
# Mono; the device tests start their own stand-in on /dev/ttyUSB5 (ZM_TEST_PORT overrides it).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build ShowZM.slnx -nologo -v q
bash stubs/zm-device.sh build
LD_PRELOAD="$PWD/stubs/bin/libptyserial.so" MONO_IOMAP=all dotnet test tests --no-build
