using System;
using System.Text;

namespace Config.Settings
{
  /// <summary>
  /// Connection of the archive to an Oracle database, left by the database setup. The user tokens
  /// are stored encoded with SimpleEncodeString.
  /// </summary>
  [Serializable]
  public class OracleConfigFile : SettingsBase
  {
    /// <summary>
    /// File name for serialization.
    /// </summary>
    private static string XmlFileName = @"settings_oracle.xml";

    /// <summary>
    /// The database setup has finished
    /// </summary>
    public bool IsFinalized { get; set; }

    /// <summary>
    /// OLE DB connection string without login
    /// </summary>
    public string OracleConStr { get; set; } = "";

    public string OracleUserTokenValvivexArchive { get; set; } = "";
    public string OracleUserTokenValvivexArchiveCache { get; set; } = "";
    public string OracleUserTokenValvivexArchiveTemp { get; set; } = "";

    /// <summary>
    /// Encodes a text as base64 of its UTF-8 bytes.
    /// </summary>
    public static string SimpleEncodeString(string text)
    {
      return Convert.ToBase64String(Encoding.UTF8.GetBytes(text));
    }

    /// <summary>
    /// Decodes a text encoded with SimpleEncodeString.
    /// </summary>
    public static string SimpleDecodeString(string encoded)
    {
      return Encoding.UTF8.GetString(Convert.FromBase64String(encoded));
    }

    /// <summary>
    /// Load settings from settings_oracle.xml.
    /// </summary>
    public static OracleConfigFile Load()
    {
      return LoadXml<OracleConfigFile>(XmlFileName);
    }

    /// <summary>
    /// Save settings to settings_oracle.xml.
    /// </summary>
    public void Save()
    {
      SaveXml(XmlFileName);
    }
  }
}
