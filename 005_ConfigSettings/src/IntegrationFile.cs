using CGMultimedia;
using System.Xml.Serialization;

namespace Config.Settings
{
  /// <summary>
  /// Integration file setting of an archive.
  /// </summary>
  public class IntegrationFile
  {
    /// <summary>
    /// Archive id
    /// </summary>
    [XmlElement("ArchiveID")]
    public ushort ArchiveID;
    /// <summary>
    /// Enable or disable XML writing
    /// </summary>
    [XmlElement("EnableXML")]
    public bool XmlEnabled;
  }
}
