using System;
using System.IO;
using System.Xml.Serialization;
using CGMultimedia;

namespace Config.Settings
{
  /// <summary>
  /// Settings to open Database: public and cache
  /// </summary>
  [Serializable]
  public class DBServer : SettingsBase
  {
    private bool _lockState;
    private string _DBConnectionString = "";
    private string _CacheDBConnectionString = "";
    private string _tempDBConnectionString = "";
    private string _DBLogin = "";
    private string _FileVersion = "";
    private bool _oracleReconnect;
    private bool _terminateOnFailure;
    private bool _disablePendingJobs;

    /// <summary>
    /// Can a user really connect to database or will gedbsrv literally hang
    /// </summary>
    public bool LockState
    {
      get { return _lockState; }
      set { _lockState = value; }
    }

    public string DBConnectionString
    {
      get { return _DBConnectionString; }
      set { _DBConnectionString = value; }
    }

    public string CacheDBConnectionString
    {
      get { return _CacheDBConnectionString; }
      set { _CacheDBConnectionString = value; }
    }

    public string TempDBConnectionString
    {
      get { return _tempDBConnectionString; }
      set { _tempDBConnectionString = value; }
    }

    public string DBLogin
    {
      get { return _DBLogin; }
      set { _DBLogin = value; }
    }

    /// <summary>
    /// Force client programs to reconnect database
    /// </summary>
    public bool OracleReconnect
    {
      get { return _oracleReconnect; }
      set { _oracleReconnect = value; }
    }

    public bool TerminateOnFailure
    {
      get { return _terminateOnFailure; }
      set { _terminateOnFailure = value; }
    }

    public bool DisablePendingJobs
    {
      get { return _disablePendingJobs; }
      set { _disablePendingJobs = value; }
    }

    public string FileVersion
    {
      get { return _FileVersion; }
      set { _FileVersion = value; }
    }

    /// <summary>
    /// File name for serialization.
    /// </summary>
    private static string XmlFileName = @"settings_dbserver.xml";

    /// <summary>
    /// Load settings from settings_dbserver.xml.
    /// </summary>
    public static DBServer Load()
    {
      DBServer configuration = new DBServer();
      // Merge this instance with a settings object from possibly stored last state.
      // Note: PathToXmlFile is given in base class constructor.
      configuration.PathToXmlFile += PathToSettings();

      var fi = new FileInfo(configuration.PathToXmlFile + XmlFileName);
      // An empty file is treated as absent, so a zero-byte settings_dbserver.xml yields defaults
      // instead of a deserialization error.
      if (fi.Exists && fi.Length > 0)
      {
        XmlSerializer s = new XmlSerializer(typeof(DBServer));
        // OpenText reads the file as UTF-8.
        using (TextReader r = fi.OpenText())
        {
          configuration = (DBServer)s.Deserialize(r);
        }
        // Valid is set only after a successful parse. ArchiveFolder reads DBConnectionString from
        // this at static initialization.
        configuration.Valid = true;
      }
      return configuration;
    }

    /// <summary>
    /// Save settings to settings_dbserver.xml.
    /// </summary>
    public void Save() 
    {
      // If we had no file to load from we don't know where to store: Use default path.
      if (PathToXmlFile == null)
      {
        PathToXmlFile = PathToSettings();
      }

      // If data have been updated or file did not exist before create it
      if (Valid || (!Valid && !File.Exists(PathToXmlFile + XmlFileName))) 
      {
        // A zero-length file counts as existing here, so an unloaded instance will not overwrite
        // it even though Load ignored it.
        XmlSerializer s = new XmlSerializer(typeof(DBServer));
        using (TextWriter w = new StreamWriter(PathToXmlFile + XmlFileName))
        {
          s.Serialize(w, this);
        }
      }
    }
  }
}
