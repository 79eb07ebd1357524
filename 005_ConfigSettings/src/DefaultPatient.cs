using CGMultimedia;
using System.Xml.Serialization;

namespace Config.Settings
{
  /// <summary>
  /// Default patient of an archive.
  /// </summary>
  public class DefaultPatient
  {
    /// <summary>
    /// Archive id
    /// </summary>
    [XmlElement("ArchiveID")]
    public ushort ArchiveID;
    /// <summary>
    /// Patient id
    /// </summary>
    [XmlElement("PatientID")]
    public string PatientID;
  }
}
