// Stand-in for Windows Installer (msiexec.exe), which this machine lacks. It installs nothing: a
// repair ("/f<mode> package") succeeds when the package exists and fails with
// ERROR_INSTALL_PACKAGE_OPEN_FAILED (1619) when it does not, as msiexec does.
using System;
using System.IO;

namespace StandIn.Msiexec
{
  internal static class Program
  {
    private static int Main(string[] args)
    {
      if (args.Length < 2 || !args[0].StartsWith("/f"))
      {
        Console.Error.WriteLine("Usage: msiexec /f<mode> package");
        return 1639;
      }
      if (!File.Exists(args[1]))
      {
        Console.Error.WriteLine("This installation package could not be opened: " + args[1]);
        return 1619;
      }
      Console.WriteLine("Repaired " + args[1]);
      return 0;
    }
  }
}
