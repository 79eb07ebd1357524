# Sourced by the start commands: prepares, where missing, what the product's Windows installer
# would have left on this machine (the settings, an install folder), and the environment the
# programs run in under Mono. Set ARCHIVE_INSTALL_DIR to use another install folder.
set -euo pipefail
ROOT=$(cd "$(dirname "${BASH_SOURCE[0]}")/.." && pwd)
INSTALL_DIR=${ARCHIVE_INSTALL_DIR:-/opt/archive}
SETTINGS=/usr/share/SYSALIN/Archive/Configuration
export MONO_IOMAP=all MONO_CONFIG="$ROOT/bin/mono.config"
export PATH="$ROOT/bin:$PATH"
export windir=${windir:-$INSTALL_DIR/Windows}

[ -e "$ROOT/bin/Config.Settings.dll" ] || dotnet build "$ROOT/Archive.slnx" >/dev/null
mkdir -p "$SETTINGS" "$INSTALL_DIR/Data" "$INSTALL_DIR/Trace" "$INSTALL_DIR/Tmp" "$windir"

# Writes the settings file $1 with the content on stdin unless it exists.
settings_file() {
  if [ -e "$SETTINGS/$1" ]; then cat >/dev/null; else cat > "$SETTINGS/$1"; fi
}

settings_file settings_installation.xml <<XML
<?xml version="1.0" encoding="utf-8"?>
<Installation>
  <ProductName>VALVIVEX Archive</ProductName>
  <ProductVersion>5.5.0.21198</ProductVersion>
  <ProductTitle>VALVIVEX Archive 5.5 SP2 (5.5.0.21198)</ProductTitle>
  <ProductLanguage>de</ProductLanguage>
  <ProductID>2</ProductID>
  <InstallType>ALL</InstallType>
  <ServerName>$(hostname)</ServerName>
  <InstallDir>$INSTALL_DIR/</InstallDir>
  <TempDir>$INSTALL_DIR/Tmp</TempDir>
  <CommonSharedFolder>$INSTALL_DIR/CGPACS/</CommonSharedFolder>
  <SetupSharedFolder>$INSTALL_DIR/Setup/</SetupSharedFolder>
  <DBSrvName>$(hostname)</DBSrvName>
  <DicomSrvName>$(hostname)</DicomSrvName>
  <DocSrvName>$(hostname)</DocSrvName>
</Installation>
XML

settings_file settings_dbserver.xml <<XML
<?xml version="1.0" encoding="utf-8"?>
<DBServer>
  <DBConnectionString>Provider=Microsoft.Jet.OLEDB.4.0;Data Source=$INSTALL_DIR/Data/PraxisArchiv.mdb</DBConnectionString>
</DBServer>
XML

settings_file settings_client.xml <<XML
<?xml version="1.0" encoding="utf-8"?>
<Client>
  <IsPrintPreviewActive>true</IsPrintPreviewActive>
</Client>
XML

# The firewall exceptions of the archive's programs; a new installation names the first entry.
settings_file settings_firewall.xml <<XML
<?xml version="1.0" encoding="utf-8"?>
<WindowsFirewall>
  <Apps>
    <FirewallApp><Name>##AppName##</Name><Path>$INSTALL_DIR/Client/##AppName##.exe</Path></FirewallApp>
    <FirewallApp><Name>PACS Database Server</Name><Path>$INSTALL_DIR/Server/DBSrv/DBSrv.exe</Path></FirewallApp>
    <FirewallApp><Name>PACS Document Server</Name><Path>$INSTALL_DIR/Server/DocSrv/DocSrv.exe</Path></FirewallApp>
    <FirewallApp><Name>PACS Fax Server</Name><Path>$INSTALL_DIR/Common/FaxSrv/FaxServer.exe</Path></FirewallApp>
  </Apps>
</WindowsFirewall>
XML

# The registry keys the installer leaves, in Mono's registry, where they are missing.
csharp -e '
System.Action<Microsoft.Win32.RegistryKey, string, string, object> Default = (hive, path, name, value) => {
  var key = hive.CreateSubKey(path);
  if (name != null && key.GetValue(name) == null) key.SetValue(name, value);
  key.Close();
};
Default(Microsoft.Win32.Registry.LocalMachine, @"SOFTWARE\SYSALIN\PACS", "ServerName", Environment.MachineName);
Default(Microsoft.Win32.Registry.LocalMachine, @"Software\CG\PACS", "TracerPort", 1269);
Default(Microsoft.Win32.Registry.LocalMachine, @"SOFTWARE\SYSALIN\VALVIVEX Archive Printer\Converter\TIFF", "Bits per pixel", 24);
Default(Microsoft.Win32.Registry.LocalMachine, @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", null, null);
Default(Microsoft.Win32.Registry.LocalMachine, @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Run", null, null);
Default(Microsoft.Win32.Registry.ClassesRoot, ".tif", "", "TIFImage.Document");
Default(Microsoft.Win32.Registry.ClassesRoot, @"TIFImage.Document\shell", null, null);
'

# The product's own programs that the code starts by path, put where the installer puts them:
# the stand-in of stubs/ProductPrograms, copied under each name.
product_program() {
  local target="$1"; shift
  mkdir -p "$target"
  for program in "$@"; do cp "$ROOT/bin/ProductPrograms.exe" "$target/$program"; done
}
