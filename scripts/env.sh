#!/bin/bash
# Sourced by the other scripts: installs what this machine lacks, starts MariaDB and Xvfb,
# loads the database schema and sets the environment the programs run in.
ROOT="$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)"
need=()
command -v mono >/dev/null || need+=(mono-complete)
command -v Xvfb >/dev/null || need+=(xvfb xauth)
command -v mariadbd >/dev/null || command -v mysqld >/dev/null || need+=(mariadb-server)
[ -e /usr/lib/libgdiplus.so ] || [ -e /usr/lib/x86_64-linux-gnu/libgdiplus.so.0 ] || need+=(libgdiplus)
command -v gcc >/dev/null || need+=(gcc)
command -v openssl >/dev/null || need+=(openssl)
command -v cupsd >/dev/null || need+=(cups-daemon cups-client)
command -v pdftotext >/dev/null || need+=(poppler-utils)   # the tests read the documents' text
if [ ${#need[@]} -gt 0 ]; then
  apt-get update -qq && DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${need[@]}" >/dev/null || exit 1
fi

# MariaDB on this machine
if ! mysqladmin ping >/dev/null 2>&1; then
  (service mariadb start || service mysql start) >/dev/null 2>&1
  for i in $(seq 1 30); do mysqladmin ping >/dev/null 2>&1 && break; sleep 1; done
fi

# A display for the windows
export DISPLAY="${DISPLAY:-:99}"
if ! pgrep -f "Xvfb $DISPLAY( |$)" >/dev/null; then
  rm -f "/tmp/.X${DISPLAY#:}-lock" "/tmp/.X11-unix/X${DISPLAY#:}"
  (Xvfb "$DISPLAY" -screen 0 1280x1024x24 >/dev/null 2>&1 &)
  sleep 1
fi

# The printers: named CUPS queues the print stand-ins record jobs for (stubs/Printers/setup.sh)
bash "$ROOT/stubs/Printers/setup.sh"

# Mono's file dialogs open on the desktop folder and stop with a warning when it is missing
mkdir -p "$HOME/Desktop"

export MONO_IOMAP=all
export RUN_DIR="$ROOT/run"
mkdir -p "$RUN_DIR"
