#!/usr/bin/env bash
# Start command of the fax server settings dialog: the installation, its install folder with the
# fax server's programs (stand-ins) in Common/FaxSrv, the registry keys the dialog opens, then
# Config.FaxSettings.exe. Needs an X display.
source "$(dirname "$0")/../prepare.sh"
product_program "$INSTALL_DIR/Common/FaxSrv" FaxServer.exe FaxDispatcher.exe
export LANG=de_DE.UTF-8
exec mono "$ROOT/bin/Config.FaxSettings.exe"
