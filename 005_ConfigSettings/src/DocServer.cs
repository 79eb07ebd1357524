using System;
using System.Collections.Generic;

namespace Config.Settings
{
  /// <summary>
  /// Kind of a document server folder.
  /// </summary>
  public enum DataFolderType
  {
    RootDir = 0,
    ClosedDir
  }

  /// <summary>
  /// Storage medium of the closed archive.
  /// </summary>
  public enum MediaType
  {
    DVD = 0,
    HD
  }

  /// <summary>
  /// A folder of the document server.
  /// </summary>
  public class DataFolder
  {
    public string dirPath = "";
    public ushort dirType;
  }

  /// <summary>
  /// Settings for the document server.
  /// </summary>
  [Serializable]
  public class DocServer : SettingsBase
  {
    /// <summary>
    /// File name for serialization.
    /// </summary>
    private static string XmlFileName = @"settings_documentserver.xml";

    public bool LockState { get; set; }
    public uint DVDSize { get; set; } = 4000;
    public uint MoveCheckCycle { get; set; }
    public uint WriteTimeout { get; set; }
    public bool ChecksumEnabled { get; set; }
    public ushort MediaType { get; set; }
    public List<DataFolder> Folders { get; set; } = new List<DataFolder>();
    public List<uint> NextDiskID { get; set; } = new List<uint>();
    public string FileVersion { get; set; } = "";

    /// <summary>
    /// Load settings from settings_documentserver.xml.
    /// </summary>
    public static DocServer Load()
    {
      return LoadXml<DocServer>(XmlFileName);
    }

    /// <summary>
    /// Save settings to settings_documentserver.xml.
    /// </summary>
    public void Save()
    {
      SaveXml(XmlFileName);
    }
  }
}
