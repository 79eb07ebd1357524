using CGMultimedia;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;

namespace Config.Settings
{
  /// <summary>
  /// Dicom worklist modalities.
  /// </summary>
  public class DicomModalities : SettingsBase
  {
    /// <summary>
    /// File name for serialization.
    /// </summary>
    private static string XmlFileName = @"worklist_modalities.xml";

    /// <summary>
    /// This is the serialized form of Mods; Load moves it into the list and Save rebuilds it.
    /// </summary>
    [XmlArray("DicomModalities")] 
    public DicomModality[] ModsTmp;

    private List<DicomModality> _mods = new List<DicomModality>();
    [XmlIgnore]
    public List<DicomModality> Mods
    {
      get { return _mods; }
      set { _mods = value; }
    }

    /// <summary>
    /// Load settings from worklist_modalities.xml.
    /// </summary>
    public static DicomModalities Load()
    {
      DicomModalities configuration = new DicomModalities();
      // Merge this instance with a settings object from possibly stored last state.
      // Note: PathToXmlFile is given in base class constructor.
      configuration.PathToXmlFile += PathToSettings();

      if (File.Exists(configuration.PathToXmlFile + XmlFileName))
      {
        XmlSerializer s = new XmlSerializer(typeof(DicomModalities));
        using (TextReader r = new StreamReader(configuration.PathToXmlFile + XmlFileName))
        {
          configuration = (DicomModalities)s.Deserialize(r);
        }
        configuration.Valid = true;
 
        // This throws NullReferenceException if the file has no DicomModalities element, because
        // ModsTmp then stays null.
        foreach (DicomModality t in configuration.ModsTmp)
        {
          configuration.Mods.Add(t);
        }
        // This is cleared so that Mods is the only live copy between Load and Save.
        configuration.ModsTmp = null;
      }

      return configuration;
    }

    /// <summary>
    /// Save settings to worklist_modalities.xml.
    /// </summary>
    public void Save()
    {
      ModsTmp = _mods.ToArray();

      // Unlike the other settings classes, this never creates a new file: only an instance loaded
      // from a file writes.
      if (Valid)
      {
        // If we had no file to load from we don't know where to store: Use default path.
        if (PathToXmlFile == null)
        {
          PathToXmlFile = PathToSettings();
        }

        XmlSerializer s = new XmlSerializer(typeof(DicomModalities));
        using (TextWriter w = new StreamWriter(PathToXmlFile + XmlFileName))
        {
          s.Serialize(w, this);
        }
      }
    }
  }
}
