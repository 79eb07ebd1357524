#!/usr/bin/env bash
# Start command of the setup and configuration program: what the product's Windows installer
# leaves (setup_config.xml for a server installation, the install folder, the settings and
# registry keys, the COM application ids of the archive's programs), then Config.Setup.exe with
# the arguments given here. It runs in the install folder, where the shortcuts end up, as Mono
# has no start menu. Needs an X display.
source "$(dirname "$0")/../prepare.sh"
[ -e /usr/share/SYSALIN/Archive/setup_config.xml ] ||
  sed "s|HOST|$(hostname)|; s|INSTALL|$INSTALL_DIR|g" "$ROOT/stubs/setup/setup_config.xml" > /usr/share/SYSALIN/Archive/setup_config.xml
csharp -e '
foreach (string program in new[] { "PraxisArchiv.exe", "Moviestar.exe", "DBSrv.exe", "DocSrv.exe" }) {
  var key = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(@"AppID\" + program);
  if (key.GetValue("AppID") == null) key.SetValue("AppID", Guid.NewGuid().ToString("B").ToUpper());
  key.Close();
}'
export LANG=de_DE.UTF-8
cd "$INSTALL_DIR"
exec mono "$ROOT/bin/Config.Setup.exe" "$@"
