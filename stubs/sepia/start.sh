#!/usr/bin/env bash
# Start command of Sepia: leaves a print job as the archive's virtual printer does (a ticket and
# its TIFF pages in a job folder) and starts Sepia with the ticket. Needs an X display.
source "$(dirname "$0")/../prepare.sh"
JOB="$INSTALL_DIR/Common/Printer/Job$$"
mkdir -p "$JOB"
cp "$ROOT"/stubs/sepia/page*.tif "$JOB/"
sed "s|JOB|$JOB|" "$ROOT/stubs/sepia/ticket.ini" > "$JOB/ticket.ini"
exec mono "$ROOT/bin/Sepia.exe" "$JOB/ticket.ini"
