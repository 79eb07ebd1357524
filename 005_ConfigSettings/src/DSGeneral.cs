using System;
using System.IO;
using System.Xml.Serialization;
using CGMultimedia;

namespace Config.Settings
{
  /// <summary>
  /// Settings for data sources.
  /// </summary>

  [Serializable]
  public class DSGeneral : SettingsBase
  {
    /// <summary>
    /// DelayLoad defaults to true when the file is missing or the element is absent.
    /// </summary>
    private bool _DelayLoad = true;
    private string _LastUsedImportDir = "";
    private bool _AllowImportKodakFiles;
    private string _LastUsedFolder = "";
    private string _KodakInstallationFolder="";
    private bool _UsingLocalSourcesForTerminal;

    /// <summary>
    /// File name for serialization.
    /// </summary>
    private static string XmlFileName = @"settings_datasource.xml";

    public bool DelayLoad
    {
      get { return _DelayLoad; }
      set { _DelayLoad = value; }
    }

    public string LastUsedImportDir
    {
      get { return _LastUsedImportDir; }
      set { _LastUsedImportDir = value; }
    }

    public bool AllowImportKodakFiles
    {
      get { return _AllowImportKodakFiles; }
      set { _AllowImportKodakFiles = value; }
    }

    public string LastUsedFolder
    {
      get { return _LastUsedFolder; }
      set { _LastUsedFolder = value; }
    }

    public string KodakInstallationFolder
    {
      get { return _KodakInstallationFolder; }
      set { _KodakInstallationFolder = value; }
    }

    public bool UsingLocalSourcesForTerminal
    {
      get { return _UsingLocalSourcesForTerminal; }
      set { _UsingLocalSourcesForTerminal = value; }
    }

    /// <summary>
    /// Load settings from settings_datasource.xml.
    /// </summary>
    public static DSGeneral Load()
    {
      DSGeneral configuration = new DSGeneral();
      // Merge this instance with a settings object from possibly stored last state.
      // Note: PathToXmlFile is given in base class constructor.
      configuration.PathToXmlFile += PathToSettings();

      if (File.Exists(configuration.PathToXmlFile + XmlFileName))
      {
        XmlSerializer s = new XmlSerializer(typeof(DSGeneral));
        using (TextReader r = new StreamReader(configuration.PathToXmlFile + XmlFileName))
        {
          // Any XML error propagates from Deserialize, and the reader is closed on the way out.
          configuration = (DSGeneral)s.Deserialize(r);
        }
        configuration.Valid = true;
      }
      return configuration;
    }

    /// <summary>
    /// Save settings to settings_datasource.xml.
    /// </summary>
    public void Save() 
    {
      // If we had no file to load from we don't know where to store: Use default path.
      if (PathToXmlFile == null)
      {
        PathToXmlFile = PathToSettings();
      }

      // An existing file is overwritten only by an instance that was loaded from it.
      if (Valid || (!Valid && !File.Exists(PathToXmlFile + XmlFileName))) 
      {
        XmlSerializer s = new XmlSerializer(typeof(DSGeneral));
        using (TextWriter w = new StreamWriter(PathToXmlFile + XmlFileName))
        {
          s.Serialize(w, this);
        }
      }
    }
  }
}
