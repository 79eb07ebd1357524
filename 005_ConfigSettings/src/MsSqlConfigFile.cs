using System;

namespace Config.Settings
{
  /// <summary>
  /// Connection of the archive to a Microsoft SQL Server, left by the database setup.
  /// </summary>
  [Serializable]
  public class MsSqlConfigFile : SettingsBase
  {
    /// <summary>
    /// File name for serialization.
    /// </summary>
    private static string XmlFileName = @"settings_mssql.xml";

    /// <summary>
    /// The database setup has finished
    /// </summary>
    public bool IsFinalized { get; set; }

    /// <summary>
    /// OLE DB connection string of the archive database
    /// </summary>
    public string MsSqlConStr { get; set; } = "";

    /// <summary>
    /// Login to the archive database
    /// </summary>
    public string MsSqlUserToken { get; set; } = "";

    /// <summary>
    /// Load settings from settings_mssql.xml.
    /// </summary>
    public static MsSqlConfigFile Load()
    {
      return LoadXml<MsSqlConfigFile>(XmlFileName);
    }

    /// <summary>
    /// Save settings to settings_mssql.xml.
    /// </summary>
    public void Save()
    {
      SaveXml(XmlFileName);
    }
  }
}
