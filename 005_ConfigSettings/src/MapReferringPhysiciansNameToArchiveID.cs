using CGMultimedia;
using System.Xml.Serialization;

namespace Config.Settings
{
  /// <summary>
  /// Maps a referring physician's name to an archive id.
  /// </summary>
  public class MapReferringPhysiciansNameToArchiveID
  {
    /// <summary>
    /// Referring physician's name
    /// </summary>
    [XmlElement("Name")]
    public string ReferringPhysiciansName;

    /// <summary>
    /// Archive id
    /// </summary>
    [XmlElement("ArchiveID")]
    public ushort ArchiveID;
  }
}
