/*
 * Holds one station's printer preferences; Client saves and loads its list of these through the
 * PrintersTmp array.
 */
using System.Xml.Serialization;

namespace Config.Settings
{
  /// <summary>
  /// Printer preferences of a station.
  /// </summary>
  public class Printers
  {
    /// <summary>
    /// Stays 49, matching Client's own default, when the XML has no PrinterFlags element.
    /// </summary>
    private uint _printerFlags = 49;

    [XmlElement("Station")]
    public string Station { get; set; }

    [XmlElement("DefaultPrinter")]
    public string DefaultPrinter { get; set; }

    [XmlElement("PrinterFlags")]
    public uint PrinterFlags
    {
      get { return _printerFlags; }
      set { _printerFlags = value; }
    }

    [XmlElement("PrinterName")]
    public string PrinterName { get; set; }
  }
}
