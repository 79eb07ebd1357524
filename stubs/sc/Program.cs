// Stand-in for Windows' sc.exe, which this machine lacks: create, config (start=, obj=,
// password=, binPath=, DisplayName=), description, delete and qc, on the service table that
// Windows keeps under HKLM\SYSTEM\CurrentControlSet\Services, here in Mono's registry. The
// System.ServiceProcess stand-in reads and starts the services of the same table. Exit codes and
// the qc output follow Windows' sc.exe.
using System;
using System.Collections.Generic;
using Microsoft.Win32;

namespace StandIn.Sc
{
  internal static class Program
  {
    private const string ServicesKey = @"SYSTEM\CurrentControlSet\Services";
    private const int ErrorServiceDoesNotExist = 1060;
    private const int ErrorServiceExists = 1073;
    private const int ErrorInvalidParameter = 87;
    private static readonly string[] StartNames = { "BOOT_START", "SYSTEM_START", "AUTO_START", "DEMAND_START", "DISABLED" };

    private static int Main(string[] args)
    {
      if (args.Length < 2)
      {
        Console.WriteLine("DESCRIPTION:\n        SC is a command line program used for communicating with the\n        Service Control Manager and services.");
        return ErrorInvalidParameter;
      }
      string command = args[0].ToLowerInvariant();
      string name = args[1];
      Dictionary<string, string> options = Options(args);
      string path = ServicesKey + @"\" + name;
      bool exists = Registry.LocalMachine.OpenSubKey(path) != null;

      if (command == "create")
      {
        if (exists) return Fail("CreateService", ErrorServiceExists, "The specified service already exists.");
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(path))
        {
          key.SetValue("ServiceName", name);
          key.SetValue("Type", 0x10, RegistryValueKind.DWord);
          key.SetValue("ErrorControl", 1, RegistryValueKind.DWord);
          key.SetValue("ObjectName", "LocalSystem");
          key.SetValue("Start", 3, RegistryValueKind.DWord);
          key.SetValue("State", 1, RegistryValueKind.DWord);
          key.SetValue("DisplayName", name);
          Configure(key, options);
        }
        Console.WriteLine("[SC] CreateService SUCCESS");
        return 0;
      }
      if (!exists) return Fail("OpenService", ErrorServiceDoesNotExist, "The specified service does not exist as an installed service.");

      switch (command)
      {
        case "config":
          using (RegistryKey key = Registry.LocalMachine.OpenSubKey(path, true))
          {
            if (!Configure(key, options)) return Fail("ChangeServiceConfig", ErrorInvalidParameter, "The parameter is incorrect.");
          }
          Console.WriteLine("[SC] ChangeServiceConfig SUCCESS");
          return 0;
        case "description":
          using (RegistryKey key = Registry.LocalMachine.OpenSubKey(path, true))
          {
            key.SetValue("Description", string.Join(" ", args, 2, args.Length - 2));
          }
          Console.WriteLine("[SC] ChangeServiceConfig2 SUCCESS");
          return 0;
        case "delete":
          // The key is deleted at once in this stub; Windows' sc.exe only marks the service for
          // deletion, and the service goes away once it is stopped and its handles are closed.
          Registry.LocalMachine.DeleteSubKeyTree(path);
          Console.WriteLine("[SC] DeleteService SUCCESS");
          return 0;
        case "qc":
          using (RegistryKey key = Registry.LocalMachine.OpenSubKey(path))
          {
            int start = (int)key.GetValue("Start", 3);
            Console.WriteLine("[SC] QueryServiceConfig SUCCESS\n");
            Console.WriteLine("SERVICE_NAME: " + key.GetValue("ServiceName", name));
            Console.WriteLine("        TYPE               : 10  WIN32_OWN_PROCESS");
            Console.WriteLine("        START_TYPE         : " + start + "   " + StartNames[start]);
            Console.WriteLine("        ERROR_CONTROL      : 1   NORMAL");
            Console.WriteLine("        BINARY_PATH_NAME   : " + key.GetValue("ImagePath", ""));
            Console.WriteLine("        DISPLAY_NAME       : " + key.GetValue("DisplayName", name));
            Console.WriteLine("        SERVICE_START_NAME : " + key.GetValue("ObjectName", "LocalSystem"));
          }
          return 0;
        default:
          return Fail(command, ErrorInvalidParameter, "The parameter is incorrect.");
      }
    }

    /// <summary>
    /// The "name= value" pairs after the service name, with the names in lower case.
    /// </summary>
    private static Dictionary<string, string> Options(string[] args)
    {
      Dictionary<string, string> options = new Dictionary<string, string>();
      for (int i = 2; i + 1 < args.Length; i++)
      {
        if (args[i].EndsWith("="))
        {
          options[args[i].TrimEnd('=').ToLowerInvariant()] = args[++i];
        }
      }
      return options;
    }

    /// <summary>
    /// Writes the options into the service's key; false for a start type that sc does not know.
    /// </summary>
    private static bool Configure(RegistryKey key, Dictionary<string, string> options)
    {
      string value;
      if (options.TryGetValue("start", out value))
      {
        int start = Array.IndexOf(new[] { "boot", "system", "auto", "demand", "disabled" }, value.ToLowerInvariant());
        if (start < 0) return false;
        key.SetValue("Start", start, RegistryValueKind.DWord);
      }
      // password= is parsed into options but never stored in this stub, unlike sc.exe, which hands
      // it to the Service Control Manager together with obj=.
      if (options.TryGetValue("binpath", out value)) key.SetValue("ImagePath", value);
      if (options.TryGetValue("displayname", out value)) key.SetValue("DisplayName", value);
      if (options.TryGetValue("obj", out value)) key.SetValue("ObjectName", value);
      return true;
    }

    private static int Fail(string call, int error, string message)
    {
      Console.WriteLine("[SC] " + call + " FAILED " + error + ":\n\n" + message);
      return error;
    }
  }
}
