// Stand-in for the product's fax server (FaxServer.exe), which is not available here. It does what
// its registration switches do on Windows and nothing else: "/service" registers it as the service
// "CG PACS Fax Server" with the Service Control Manager (through sc.exe) and its COM application id
// under HKCR\AppID\FaxSrv.exe; "/unregserver" removes both.
using System;
using System.Diagnostics;
using System.Reflection;
using Microsoft.Win32;

namespace StandIn.FaxServer
{
  internal static class Program
  {
    private const string ServiceName = "CG PACS Fax Server";
    private const string AppIdKey = @"AppID\FaxSrv.exe";
    private const string AppId = "{5B7F2C41-3D0E-4A8B-9C61-2E4F8A9D7B10}";

    private static int Main(string[] args)
    {
      string command = args.Length > 0 ? args[0].Trim().ToLowerInvariant() : "";
      if (command == "/service")
      {
        Registry.ClassesRoot.CreateSubKey(AppIdKey).SetValue("AppID", AppId);
        Registry.ClassesRoot.CreateSubKey(@"AppID\" + AppId).SetValue("", "FaxSrv");
        return Sc("create", ServiceName, "binPath=", Assembly.GetExecutingAssembly().Location, "start=", "auto", "DisplayName=", ServiceName);
      }
      if (command == "/unregserver")
      {
        Registry.ClassesRoot.DeleteSubKeyTree(AppIdKey, false);
        Registry.ClassesRoot.DeleteSubKeyTree(@"AppID\" + AppId, false);
        return Sc("delete", ServiceName);
      }
      Console.Error.WriteLine("Usage: FaxServer /service | /unregserver");
      return 1;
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
