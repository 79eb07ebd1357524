#!/usr/bin/env bash
# Start command of the fax server settings dialog: the installation, its install folder with the
# fax server's programs (stand-ins) in Common/FaxSrv, the registry keys the dialog opens, then
# Config.FaxSettings.exe. Needs an X display.
source "$(dirname "$0")/../prepare.sh"
copy_programs "$INSTALL_DIR/Common/FaxSrv" FaxServer FaxDispatcher
export LANG=de_DE.UTF-8
exec mono "$ROOT/bin/Config.FaxSettings.exe"
