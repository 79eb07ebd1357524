#!/usr/bin/env bash
# Start command of the setup and configuration program: what the product's Windows installer
# leaves (setup_config.xml, the setup media in the install folder's Media, the settings and
# registry keys, the COM application ids of the archive's programs, the product's programs that
# the setup starts by path: stand-ins), then Config.Setup.exe with the arguments given here.
# setup_config.xml is the new server installation of stubs/setup unless one exists; set
# SETUP_CONFIG to a file of stubs/setup (setup_config.xml, setup_config_update.xml) to write that
# one. It runs in the install folder, where the shortcuts end up, as Mono has no start menu.
# Needs an X display.
source "$(dirname "$0")/../prepare.sh"
CONFIG=/usr/share/SYSALIN/Archive/setup_config.xml
if [ -n "${SETUP_CONFIG:-}" ] || [ ! -e "$CONFIG" ]; then
  sed "s|HOST|$(hostname)|; s|INSTALL|$INSTALL_DIR|g" "$ROOT/stubs/setup/${SETUP_CONFIG:-setup_config.xml}" > "$CONFIG"
fi
mkdir -p "$INSTALL_DIR/Media" "$INSTALL_DIR/Setup" "$INSTALL_DIR/CGPACS" "$INSTALL_DIR/Client" "$INSTALL_DIR/DokuServ" "$INSTALL_DIR/Backup"
cp -r "$ROOT/stubs/setup/media/." "$INSTALL_DIR/Media/"
# The package placeholder gets the size of a small package: the setup's copy progress counts whole
# megabytes of the media.
truncate -s 2M "$INSTALL_DIR/Media/Archive.msi"
# An installed server keeps its package in Setup, where "Serverdienste neu installieren" repairs it.
[ -e "$INSTALL_DIR/Setup/Archive.msi" ] || cp "$INSTALL_DIR/Media/Archive.msi" "$INSTALL_DIR/Setup/"
# Mono's shell execute starts a bare program name from the working directory only (Windows finds
# msiexec.exe in System32), so the Windows Installer stand-in goes there too.
cp "$ROOT/bin/msiexec.exe" "$INSTALL_DIR/"
product_program "$INSTALL_DIR/Media/bin/SPTD" SPTDinst.exe
product_program "$INSTALL_DIR/Admin" DBCompact.exe
product_program "$INSTALL_DIR/Server/DcmSrv/MWLServer/Services" CVservice.exe
product_program "$INSTALL_DIR/Server/DcmSrv/DicomProxy" Migrate.DicomPortalSettings.exe
product_program "$INSTALL_DIR" ArchiveTracerMT.exe
product_program "$INSTALL_DIR/Common/FaxSrv" FaxServer.exe FaxDispatcher.exe
csharp -e '
foreach (string program in new[] { "PraxisArchiv.exe", "Moviestar.exe", "DBSrv.exe", "DocSrv.exe" }) {
  var key = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(@"AppID\" + program);
  if (key.GetValue("AppID") == null) key.SetValue("AppID", Guid.NewGuid().ToString("B").ToUpper());
  key.Close();
}'
export LANG=de_DE.UTF-8
cd "$INSTALL_DIR"
exec mono "$ROOT/bin/Config.Setup.exe" "$@"
