#!/bin/bash
# Stands in for the printers (devices). Under Mono, System.Drawing.Printing knows a printer by name
# only from CUPS; each name the Kasse prints to gets a CUPS queue here whose device is /dev/null,
# with the paper sizes of spool.ppd. The print job itself never reaches that device: the PdfiumViewer
# and PrintHtml stand-ins write it to the spool folder ($VALNEZO_SPOOL, else valnezo-spool in the temp folder).
# Usage: setup.sh [printer name ...]   (default: A4-Drucker Bondrucker Abholdrucker)
DIR="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)"
grep -q '^FileDevice Yes' /etc/cups/cups-files.conf 2>/dev/null || printf '\nFileDevice Yes\n' >> /etc/cups/cups-files.conf
if ! lpstat -r 2>/dev/null | grep -q "is running"; then
  pgrep -x cupsd >/dev/null && kill "$(pgrep -x cupsd)"
  cupsd
  for i in $(seq 1 20); do lpstat -r 2>/dev/null | grep -q "is running" && break; sleep 0.5; done
fi
[ $# -gt 0 ] || set -- A4-Drucker Bondrucker Abholdrucker
for name in "$@"; do
  lpstat -p "$name" >/dev/null 2>&1 || lpadmin -p "$name" -E -v file:///dev/null -P "$DIR/spool.ppd" 2>/dev/null
done
