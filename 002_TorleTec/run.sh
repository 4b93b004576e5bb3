#!/usr/bin/env bash
# Starts the program after the README's build: the controller stand-in (stubs/zm-device.sh) on
# PORT, Xvfb on DISPLAY_NUM, and TorleTec.exe under Mono with MONO_IOMAP=all and the pty library
# preloaded. The start-up search opens every port it lists, so the program runs in its own mount
# namespace with /dev/null bound over each /dev/ttyS* (the machine's own UARTs stay untouched).
#   PORT=/dev/ttyUSB0 DISPLAY_NUM=:99 002_TorleTec/run.sh
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
port=${PORT:-/dev/ttyUSB0}
disp=${DISPLAY_NUM:-:99}
exe="$here/bin/Debug/net48/TorleTec.exe"
[ -f "$exe" ] || { echo "run.sh: $exe not built, run the README's build first" >&2; exit 1; }

"$here/../stubs/zm-device.sh" start "$port"
xvfb=""
if ! [ -e "/tmp/.X11-unix/X${disp#:}" ]; then
  Xvfb "$disp" -screen 0 1280x1024x24 >/dev/null 2>&1 &
  xvfb=$!
  sleep 1
fi
trap '"$here/../stubs/zm-device.sh" stop "$port"; [ -z "$xvfb" ] || kill $xvfb' EXIT

DISPLAY=$disp MONO_IOMAP=all LD_PRELOAD="$here/../stubs/bin/libptyserial.so" \
  unshare -m bash -c 'set -e; for t in /dev/ttyS*; do if [ -e "$t" ]; then mount --bind /dev/null "$t"; fi; done; exec mono "$0"' "$exe"
