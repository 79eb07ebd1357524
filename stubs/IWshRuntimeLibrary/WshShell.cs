// Stand-in for the Windows Script Host (IWshRuntimeLibrary), which this machine lacks: shortcuts
// that keep their fields in the shortcut file as "name=value" lines, and the size of a folder.
using System.Collections.Generic;
using System.IO;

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

  public class FileSystemObject
  {
    /// <summary>
    /// The folder at the path; a missing folder throws, as "Path not found" does on Windows.
    /// </summary>
    public Folder GetFolder(string folderPath)
    {
      if (!Directory.Exists(folderPath)) throw new DirectoryNotFoundException("Path not found: " + folderPath);
      return new Folder(folderPath);
    }
  }

  public class Folder
  {
    private readonly string _path;

    internal Folder(string path)
    {
      _path = path;
    }

    /// <summary>
    /// The bytes of all files below the folder.
    /// </summary>
    public decimal Size
    {
      get
      {
        decimal size = 0;
        foreach (FileInfo file in new DirectoryInfo(_path).GetFiles("*", SearchOption.AllDirectories)) size += file.Length;
        return size;
      }
    }
  }
}
