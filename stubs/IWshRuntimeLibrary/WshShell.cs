// Stand-in for the Windows Script Host (IWshRuntimeLibrary), which this machine lacks: shortcuts
// that keep their fields in the shortcut file as "name=value" lines, and the size of a folder.
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace IWshRuntimeLibrary
{
  public interface IWshShortcut
  {
    string FullName { get; }
    string TargetPath { get; set; }
    string Arguments { get; set; }
    string WorkingDirectory { get; set; }
    string Description { get; set; }
    int WindowStyle { get; set; }
    void Save();
  }

  public class WshShell
  {
    /// <summary>
    /// The shortcut at the path, with the fields of an existing shortcut file.
    /// </summary>
    public object CreateShortcut(string pathLink)
    {
      return new WshShortcut(pathLink);
    }
  }

  internal class WshShortcut : IWshShortcut
  {
    public WshShortcut(string fullName)
    {
      FullName = fullName;
      Dictionary<string, string> fields = new Dictionary<string, string>();
      if (File.Exists(fullName))
      {
        foreach (string line in File.ReadAllLines(fullName))
        {
          int equals = line.IndexOf('=');
          if (equals > 0) fields[line.Substring(0, equals)] = line.Substring(equals + 1);
        }
      }
      string value;
      TargetPath = fields.TryGetValue("TargetPath", out value) ? value : "";
      Arguments = fields.TryGetValue("Arguments", out value) ? value : "";
      WorkingDirectory = fields.TryGetValue("WorkingDirectory", out value) ? value : "";
      Description = fields.TryGetValue("Description", out value) ? value : "";
      WindowStyle = fields.TryGetValue("WindowStyle", out value) ? int.Parse(value) : 1;
    }

    public string FullName { get; private set; }
    public string TargetPath { get; set; }
    public string Arguments { get; set; }
    public string WorkingDirectory { get; set; }
    public string Description { get; set; }
    public int WindowStyle { get; set; }

    /// <summary>
    /// Writes the shortcut file; its folder must exist, as with the Windows Script Host.
    /// </summary>
    public void Save()
    {
      File.WriteAllLines(FullName, new[]
      {
        "[Shortcut]",
        "TargetPath=" + TargetPath,
        "Arguments=" + Arguments,
        "WorkingDirectory=" + WorkingDirectory,
        "Description=" + Description,
        "WindowStyle=" + WindowStyle
      });
    }
  }

  /// <summary>
  /// The Scripting runtime's file system, a COM object as on Windows (its callers release it with
  /// Marshal.FinalReleaseComObject): created and answered by stubs/win32 (CoCreateInstance, ole32
  /// mapped in bin/mono.config). GetFolder of a missing folder throws a COMException.
  /// </summary>
  [ComImport]
  [Guid("2A0B9D10-4B87-11D3-A97A-00104B365C9F")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  [CoClass(typeof(FileSystemObjectClass))]
  public interface FileSystemObject
  {
    Folder GetFolder(string folderPath);
  }

  [ComImport]
  [Guid("0D43FE01-F093-11CF-8940-00A0C9054228")]
  public class FileSystemObjectClass
  {
  }

  [ComImport]
  [Guid("C7C3F5A1-88A3-11D0-ABCB-00A0C90FFFC0")]
  [InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
  public interface Folder
  {
    /// <summary>
    /// The bytes of all files below the folder.
    /// </summary>
    double Size { get; }
  }
}
