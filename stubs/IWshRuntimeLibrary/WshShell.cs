// Stand-in for the Windows Script Host (IWshRuntimeLibrary), which this machine lacks: shortcuts
// that keep their fields in the shortcut file as "name=value" lines, and the size of a folder.
using System.IO;
using System.Runtime.InteropServices;

namespace IWshRuntimeLibrary
{
  public interface IWshShortcut
  {
    string TargetPath { get; set; }
    string WorkingDirectory { get; set; }
    string Description { get; set; }
    int WindowStyle { get; set; }
    void Save();
  }

  public class WshShell
  {
    /// <summary>
    /// A new shortcut at the path.
    /// </summary>
    public object CreateShortcut(string pathLink)
    {
      return new WshShortcut(pathLink);
    }
  }

  internal class WshShortcut : IWshShortcut
  {
    private readonly string _fullName;

    public WshShortcut(string fullName)
    {
      _fullName = fullName;
    }

    public string TargetPath { get; set; } = "";
    public string WorkingDirectory { get; set; } = "";
    public string Description { get; set; } = "";
    public int WindowStyle { get; set; } = 1;

    /// <summary>
    /// Writes the shortcut file; its folder must exist, as with the Windows Script Host.
    /// </summary>
    public void Save()
    {
      File.WriteAllLines(_fullName, new[]
      {
        "[Shortcut]",
        "TargetPath=" + TargetPath,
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
