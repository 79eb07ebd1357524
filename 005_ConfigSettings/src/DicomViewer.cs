using System;
using System.Xml.Serialization;
using System.IO;
using CGMultimedia;

namespace Config.Settings
{
  /// <summary>
  /// Settings for the Dicom viewer.
  /// </summary>
  [Serializable]
  public class DicomViewer : SettingsBase
  {
    private string _cmdDisplayPath = "";
    private string _cmdDisplayParameters = "";
    private bool _waitDisplay;
    private string _dicomViewerDirectory = "";
    private bool _useDICOMViewer;
    private string _executionDirectory = "";

    private string _viewer = "";

    /// <summary>
    /// 10000 fits within ushort, whose maximum is 65535, so larger waits cannot be stored.
    /// </summary>
    private ushort _waitingTime = 10000;
    private bool _waitForViewerClose = true;
    private bool _clearOnLoad = true;
    /// <summary>
    /// File name for serialization.
    /// </summary>
    private static string XmlFileName = @"settings_dicomviewer.xml";

    public string PathToDisplayExe
    {
      get { return _cmdDisplayPath; }
      set { _cmdDisplayPath = value; }
    }

    public string DisplayParameters
    {
      get { return _cmdDisplayParameters; }
      set { _cmdDisplayParameters = value; }
    }

    public string ExportDirectory
    {
      get { return _dicomViewerDirectory; }
      set { _dicomViewerDirectory = value; }
    }

    public string ExecutionDirectory
    {
      get { return _executionDirectory; }
      set { _executionDirectory = value; }
    }

    public string PathToViewerExe
    {
        get { return _viewer; }
      set { _viewer = value; }
    }

    public bool WaitDisplay
    {
      get { return _waitDisplay; }
      set { _waitDisplay = value; }
    }

    public bool UseDICOMViewer
    {
      get { return _useDICOMViewer; }
      set { _useDICOMViewer = value; }
    }

    public ushort WaitingTime
    {
      get { return _waitingTime; }
      set { _waitingTime = value; }
    }

    public bool WaitForViewerClose
    {
      get { return _waitForViewerClose; }
      set { _waitForViewerClose = value; }
    }

    public bool ClearOnLoad
    {
      get { return _clearOnLoad; }
      set { _clearOnLoad = value; }
    }

    /// <summary>
    /// Load settings from settings_dicomviewer.xml.
    /// </summary>
    public static DicomViewer Load()
    {
      DicomViewer configuration = new DicomViewer();
      // Merge this instance with a settings object from possibly stored last state.
      // Note: PathToXmlFile is given in base class constructor.
      configuration.PathToXmlFile += PathToSettings();

      if (File.Exists(configuration.PathToXmlFile + XmlFileName))
      {
        XmlSerializer s = new XmlSerializer(typeof(DicomViewer));
        using (TextReader r = new StreamReader(configuration.PathToXmlFile + XmlFileName))
        {
          configuration = (DicomViewer)s.Deserialize(r);
        }
        // Only a file-backed instance may later overwrite an existing file.
        configuration.Valid = true;
      }
      return configuration;
    }

    /// <summary>
    /// Save settings to settings_dicomviewer.xml.
    /// </summary>
    public void Save() 
    {
      // If we had no file to load from we don't know where to store: Use default path.
      if (PathToXmlFile == null)
      {
        PathToXmlFile = PathToSettings();
      }

      // An unloaded instance creates the file only when none exists, which keeps stored settings
      // from being replaced by defaults.
      if (Valid || (!Valid && !File.Exists(PathToXmlFile + XmlFileName))) 
      {
        XmlSerializer s = new XmlSerializer(typeof(DicomViewer));
        using (TextWriter w = new StreamWriter(PathToXmlFile + XmlFileName))
        {
          s.Serialize(w, this);
        }
      }
    }
  }
}
