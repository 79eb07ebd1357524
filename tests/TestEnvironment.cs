using System;
using System.IO;
using Config.Settings;
using Xunit;

// The settings files, the registry and the service table are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
  /// <summary>
  /// Sets a settings file aside for the time of a test and puts it back after, so that tests
  /// start without it and leave the machine's own settings as they were.
  /// </summary>
  public sealed class SettingsFiles : IDisposable
  {
    private readonly string[] _names;

    public SettingsFiles(params string[] names)
    {
      Directory.CreateDirectory(ArchiveFolder.Settings);
      _names = names;
      foreach (string name in names)
      {
        if (File.Exists(Path(name))) File.Move(Path(name), Path(name) + ".testbackup");
      }
    }

    public static string Path(string name)
    {
      return ArchiveFolder.Settings + name;
    }

    public void Dispose()
    {
      foreach (string name in _names)
      {
        File.Delete(Path(name));
        if (File.Exists(Path(name) + ".testbackup")) File.Move(Path(name) + ".testbackup", Path(name));
      }
    }
  }
}

namespace Tests
{
  /// <summary>
  /// What the programs find on an installed system: the stand-in programs (sc.exe and the
  /// product's own) on the PATH, and %windir%.
  /// </summary>
  public static class Machine
  {
    public static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;

    static Machine()
    {
      Environment.SetEnvironmentVariable("PATH", Bin + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
      Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "windir"));
      Environment.SetEnvironmentVariable("windir", Path.Combine(Path.GetTempPath(), "windir"));
    }

    public static void Prepare()
    {
    }
  }
}
