// Stand-in for the product's own programs that the setup starts by path and that this machine
// lacks. One program, copied under each name; the name it runs under says which it is, and each
// does only what the setup relies on:
//   DBCompact.exe /a                      backs the archive database up into the Backup folder
//   CVservice.exe -remove NAME            removes the service NAME (through sc.exe)
//   Migrate.DicomPortalSettings.exe       writes the DICOM proxy configuration (settings_dicomproxy.xml)
//   SPTDinst.exe add /q                   registers the SCSI pass-through driver as the service "sptd"
//   ArchiveTracerMT.exe                   the tracer process: nothing to trace here, it ends at once
//   FaxServer.exe /service                registers it as the service "CG PACS Fax Server" and its COM
//                                         application id under HKCR\AppID\FaxSrv.exe
//   FaxServer.exe /unregserver            removes both
//   FaxDispatcher.exe                     no fax server to dispatch for: it ends at once
using System;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using Microsoft.Win32;

namespace StandIn.ProductPrograms
{
  internal static class Program
  {
    private const string FaxService = "CG PACS Fax Server";
    private const string FaxAppIdKey = @"AppID\FaxSrv.exe";
    private const string FaxAppId = "{5B7F2C41-3D0E-4A8B-9C61-2E4F8A9D7B10}";

    private static int Main(string[] args)
    {
      string name = Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location);
      switch (name.ToLowerInvariant())
      {
        case "dbcompact":
          return args.Length > 0 && args[0] == "/a" ? Backup() : 87;
        case "cvservice":
          return args.Length == 2 && args[0] == "-remove" ? Sc("delete", args[1]) : 87;
        case "migrate.dicomportalsettings":
          File.WriteAllText(Path.Combine(Settings, "settings_dicomproxy.xml"),
            "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<ProxyConfig>\n  <MigratedFrom>settings_dicomserver.xml</MigratedFrom>\n</ProxyConfig>\n");
          return 0;
        case "sptdinst":
          return args.Length > 0 && args[0] == "add" ? Sc("create", "sptd", "binPath=", Assembly.GetEntryAssembly().Location, "start=", "boot", "DisplayName=", "sptd") : 87;
        case "archivetracermt":
        case "faxdispatcher":
          return 0;
        case "faxserver":
          return FaxServer(args.Length > 0 ? args[0].Trim().ToLowerInvariant() : "");
        default:
          Console.Error.WriteLine("Unknown product program: " + name);
          return 1;
      }
    }

    private static int FaxServer(string command)
    {
      if (command == "/service")
      {
        Registry.ClassesRoot.CreateSubKey(FaxAppIdKey).SetValue("AppID", FaxAppId);
        Registry.ClassesRoot.CreateSubKey(@"AppID\" + FaxAppId).SetValue("", "FaxSrv");
        return Sc("create", FaxService, "binPath=", Assembly.GetEntryAssembly().Location, "start=", "auto", "DisplayName=", FaxService);
      }
      if (command == "/unregserver")
      {
        Registry.ClassesRoot.DeleteSubKeyTree(FaxAppIdKey, false);
        Registry.ClassesRoot.DeleteSubKeyTree(@"AppID\" + FaxAppId, false);
        return Sc("delete", FaxService);
      }
      Console.Error.WriteLine("Usage: FaxServer /service | /unregserver");
      return 1;
    }

    /// <summary>
    /// The settings folder of the archive. The programs are started by paths with backslashes,
    /// which Mono does not take for folders when it looks for a program's libraries, so this reads
    /// the settings files itself rather than through Config.Settings.
    /// </summary>
    private static string Settings
    {
      get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "SYSALIN", "Archive", "Configuration"); }
    }

    private static string Setting(string file, string element)
    {
      return (string)XDocument.Load(Path.Combine(Settings, file)).Root.Element(element);
    }

    /// <summary>
    /// Copies the database file named by the database settings into the Backup folder of the
    /// installation.
    /// </summary>
    private static int Backup()
    {
      DbConnectionStringBuilder builder = new DbConnectionStringBuilder { ConnectionString = Setting("settings_dbserver.xml", "DBConnectionString") };
      object source;
      if (!builder.TryGetValue("Data Source", out source) || !File.Exists((string)source)) return 2;
      string backup = Path.Combine(Setting("settings_installation.xml", "InstallDir"), "Backup");
      Directory.CreateDirectory(backup);
      File.Copy((string)source, Path.Combine(backup, Path.GetFileNameWithoutExtension((string)source) + DateTime.Now.ToString("_yyyyMMdd_HHmmss") + ".bak"), true);
      return 0;
    }

    private static int Sc(params string[] arguments)
    {
      ProcessStartInfo info = new ProcessStartInfo("sc.exe", "\"" + string.Join("\" \"", arguments) + "\"") { UseShellExecute = false };
      using (Process sc = Process.Start(info))
      {
        sc.WaitForExit();
        return sc.ExitCode;
      }
    }
  }
}
