using System.IO;
using System.Xml.Serialization;

namespace Config.Settings
{
  /// <summary>
  /// Common part of all settings classes: where the XML file lives and whether the values came
  /// from it.
  /// </summary>
  public class SettingsBase
  {
    /// <summary>
    /// Folder of the XML file. It starts as null, so Load can append the settings folder to it
    /// and Save falls back to the settings folder after deserialization.
    /// </summary>
    [XmlIgnore]
    public string PathToXmlFile;

    /// <summary>
    /// True when the values were loaded from the file, or were set to be written over it.
    /// </summary>
    [XmlIgnore]
    public bool Valid;

    public SettingsBase()
    {
      PathToXmlFile = null;
      Valid = false;
    }

    /// <summary>
    /// The settings folder, with a trailing separator.
    /// </summary>
    public static string PathToSettings()
    {
      return ArchiveFolder.Settings;
    }

    /// <summary>
    /// Load of the classes written in this pattern: the defaults, or the values of the XML file
    /// in the settings folder, then marked Valid.
    /// </summary>
    protected static T LoadXml<T>(string xmlFileName) where T : SettingsBase, new()
    {
      T configuration = new T();
      configuration.PathToXmlFile += PathToSettings();

      if (File.Exists(configuration.PathToXmlFile + xmlFileName))
      {
        XmlSerializer s = new XmlSerializer(typeof(T));
        using (TextReader r = new StreamReader(configuration.PathToXmlFile + xmlFileName))
        {
          configuration = (T)s.Deserialize(r);
        }
        configuration.Valid = true;
      }
      return configuration;
    }

    /// <summary>
    /// Save of the classes written in this pattern: an existing file is overwritten only by an
    /// instance that is Valid.
    /// </summary>
    protected void SaveXml(string xmlFileName)
    {
      // If we had no file to load from we don't know where to store: Use default path.
      if (PathToXmlFile == null)
      {
        PathToXmlFile = PathToSettings();
      }

      if (Valid || !File.Exists(PathToXmlFile + xmlFileName))
      {
        XmlSerializer s = new XmlSerializer(GetType());
        using (TextWriter w = new StreamWriter(PathToXmlFile + xmlFileName))
        {
          s.Serialize(w, this);
        }
      }
    }
  }
}
