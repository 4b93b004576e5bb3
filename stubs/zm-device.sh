#!/usr/bin/env bash
# Stand-in for the LED subtitle controller on a serial port: builds the pty LD_PRELOAD library
# (stubs/ptyserial.c) and the controller stand-in (stubs/ZmDevice), then starts the stand-in behind
# a port link with socat, so the program (run with LD_PRELOAD=stubs/bin/libptyserial.so) opens the
# link as its serial port.
#   stubs/zm-device.sh [start] [LINK] [--log FILE] [--capacity BYTES]   (LINK defaults to /dev/ttyUSB0)
#   stubs/zm-device.sh stop [LINK]
#   stubs/zm-device.sh build
set -euo pipefail
here="$(cd "$(dirname "$0")" && pwd)"
cmd=start
case "${1:-}" in start|stop|build) cmd=$1; shift ;; esac
link=/dev/ttyUSB0
case "${1:-}" in /*) link=$1; shift ;; esac
log="" capacity=4194304
while [ $# -gt 0 ]; do
  case "$1" in
    --log) log=$2; shift 2 ;;
    --capacity) capacity=$2; shift 2 ;;
    *) echo "unknown option $1" >&2; exit 2 ;;
  esac
done
pidfile="/tmp/zm-device-$(basename "$link").pid"
log=${log:-/tmp/zm-device-$(basename "$link").log}
exe="$here/ZmDevice/bin/Debug/net48/ZmDevice.exe"

build() {
  mkdir -p "$here/bin"
  if [ ! -f "$here/bin/libptyserial.so" ] || [ "$here/ptyserial.c" -nt "$here/bin/libptyserial.so" ]; then
    gcc -shared -fPIC -O2 -o "$here/bin/libptyserial.so" "$here/ptyserial.c" -ldl
  fi
  if [ ! -f "$exe" ] || [ -n "$(find "$here/ZmDevice" "$here/../005_TorleTecMessage/src" "$here/../006_DratarexUtils/src" \
       -name '*.cs*' -newer "$exe" -not -path '*/obj/*' | head -1)" ]; then
    dotnet build "$here/ZmDevice/ZmDevice.csproj" -nologo -v q >/dev/null || dotnet build "$here/ZmDevice/ZmDevice.csproj" -nologo -v q
  fi
}

stop() {
  if [ -f "$pidfile" ]; then
    pid=$(cat "$pidfile")
    kill -- "-$pid" 2>/dev/null || true
    rm -f "$pidfile"
  fi
}

case $cmd in
  build) build ;;
  stop) stop ;;
  start)
    build
    stop
    setsid socat "pty,raw,echo=0,link=$link" "EXEC:mono $exe --capacity $capacity" </dev/null >/dev/null 2>>"$log" &
    echo $! >"$pidfile"
    for _ in $(seq 50); do [ -e "$link" ] && break; sleep 0.1; done
    [ -e "$link" ] || { echo "zm-device: $link did not appear, see $log" >&2; exit 1; }
    echo "zm-device: stand-in on $link (pid $(cat "$pidfile")), log $log"
    ;;
esac
