using System;
using System.Xml.Serialization;
using System.IO;
using CGMultimedia;

namespace Config.Settings
{
  /// <summary>
  /// Settings for Tracer Process.
  /// </summary>
  [Serializable]
  public class ArchiveTracer : SettingsBase
  {
    /// <summary>
    /// The defaults here remain in effect when settings_tracer.xml does not exist.
    /// </summary>
    private string _TracerFilePath = "";
    private uint _TracerPort = 1269;

    /// <summary>
    /// File name for serialization.
    /// </summary>
    private static string XmlFileName = @"settings_tracer.xml";

    public string TracerFilePath
    {
      get { return _TracerFilePath; }
      set { _TracerFilePath = value; }
    }

    public uint TracerPort
    {
        get { return _TracerPort; }
      set { _TracerPort = value; }
    }

    /// <summary>
    /// The XML element name differs from the property name. Renaming the element would make
    /// existing files lose this value.
    /// </summary>
    [XmlElement("DisableTracer")]
    public bool IsDisabled { get; set; } = false;

    /// <summary>
    /// Load settings from settings_tracer.xml.
    /// </summary>
    public static ArchiveTracer Load()
    {
      // PathToXmlFile is appended to with +=, so whatever the base constructor set is prefixed to
      // the settings path.
      ArchiveTracer configuration = new ArchiveTracer();
      // Merge this instance with a settings object from possibly stored last state.
      // Note: PathToXmlFile is given in base class constructor.
      configuration.PathToXmlFile += SettingsBase.PathToSettings();

      if (File.Exists(configuration.PathToXmlFile + XmlFileName))
      {
        XmlSerializer s = new XmlSerializer(typeof(ArchiveTracer));
        using (TextReader r = new StreamReader(configuration.PathToXmlFile + XmlFileName))
        {
          // Deserialization creates a new instance, replacing the one whose PathToXmlFile was just
          // set, so the loaded object carries whatever path the serializer and constructor leave.
          configuration = (ArchiveTracer)s.Deserialize(r);
        }
        // Valid marks that the values came from a file. Save only overwrites an existing file when
        // this is set.
        configuration.Valid = true;
      }
      return configuration;
    }

    /// <summary>
    /// Save settings to settings_tracer.xml.
    /// </summary>
    public void Save()
    {
      // If we had no file to load from we don't know where to store: Use default path.
      if (PathToXmlFile == null)
      {
        PathToXmlFile = SettingsBase.PathToSettings();
      }

      // An unloaded default instance writes only if no file exists yet, so it never overwrites a
      // stored file it failed to read.
      if (Valid || (!Valid && !File.Exists(PathToXmlFile + XmlFileName)))
      {
        XmlSerializer s = new XmlSerializer(typeof(ArchiveTracer));
        using (TextWriter w = new StreamWriter(PathToXmlFile + XmlFileName))
        {
          s.Serialize(w, this);
        }
      }
    }
  }
}
