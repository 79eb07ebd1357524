using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Linq;
using CGMultimedia;

namespace Config.Settings
{
  /// <summary>
  /// Settings for client programs: Please access via <see cref="Installation"/> or <see cref="Users"/>.
  /// </summary>
  [Serializable]
  public class Client : SettingsBase
  {
    private ushort _officeVersion;
    private ushort _tempFolderFileCacheSize = 800;
    private ushort _primarySearchField;
    private string _exportDir = "";
    private ushort _exportFormat;
    private string _lastFaxCover = "";
    private ushort _loadProgressOn;
    private bool _docSrvUseMemory;
    private bool _leadError;
    private string _defaultPrinter = "";
    private string _printer = "";
    /// <summary>
    /// This is the serialized mirror of Printers. List&lt;Printers&gt; is XmlIgnore, so only this
    /// array reaches the XML file. Save fills it and Load drains it.
    /// </summary>
    [XmlArray("Printers")]
    public Printers[] PrintersTmp;
    /// <summary>
    /// This is initialized so that Load can AddRange into it after deserialization.
    /// </summary>
    private List<Printers> _printers = new List<Printers>();
    private uint _printerFlags = 49;
    private bool _StandAlone;
    private ushort _stampLimit = 500;
    private ushort _views = 4;
    private ushort _countRetryConnection;
    private uint _mdSyncStart;
    private ushort _testPGINumber;
    private ushort _testPIDNumber;
    private bool _dbSrvEvents = true;
    private string _xRayBackupPath = "";
    private string _lastUsedUserName = "";
    /// <summary>
    /// This defaults to 1 rather than 0 when no file exists.
    /// </summary>
    private ushort _lastUsedArchiveID = 1;
    private ushort _lastDocViewState;
    private uint _stampViewPrefs;
    private bool _useXRayScreen = true;
    private bool _vddsMediaUseSupportNew = true;
    private bool _enableSafeStampLoad;
    private bool _hideZ1;
    /// <summary>
    /// The defaults on these fields apply only to values missing from the XML; present elements
    /// overwrite them.
    /// </summary>
    private bool _minimizeNotHide;
    private string _FileVersion;
    private bool _ommitRechercheAtAblageDokument;
    private bool _enableNewPatients = true;
    private bool _isPrintPreviewActive;
    private ushort _sideBarIconSize;
    private bool _loadThumbnails = true;
    private bool _showPageItems = true;
    private bool _isSignatureExportEnabled = true;
    private bool _useDoctorIds = true;
    private uint _valviVexAssistTimeOutSeconds = 300;
    private bool _enableMasterDataCollisionDlg = true;
    private bool _useOutlookImport;
    private bool _showMeasureWarning = true;
    private bool _isVALVIVEXAssistStealthMode = true;
    private string _defaultMailFolderID = "";
    private bool _useQuickArchiveRecordDlg;
    private bool _useQuickArchiveSerial = true;
    private string _faxImportServerReception = "";
    private string _faxImportServerSend = "";
    private ViewControlPanel _viewControlPanel;
    private bool _openWordDocumentsExternal;
    private bool _openExcelDocumentsExternal;
    private bool _useSierraDithering;
    private int _faxImportSortColumn = 2;
    private int _faxImportSortOrder = 1;
    private bool _serializePARemoteCalls = true;
    private bool _useCompletionSync;
    private string _webLoginName = "";
    private string _webDefaultSyncClientName = "";
    private bool _useIconFont;

    /// <summary>
    /// Serialization file name
    /// </summary>
    private static string XmlFileName = @"settings_client.xml";

    /// <summary>
    /// Version of used Microsoft Office Version
    /// </summary>
    public ushort OfficeVersion
    {
      get { return _officeVersion; }
      set { _officeVersion = value; }
    }

    /// <summary>
    /// Max. disk cache usage for temp. file
    /// </summary>
    public ushort TempFolderFileCacheSize
    {
      get { return _tempFolderFileCacheSize; }
      set { _tempFolderFileCacheSize = value; }
    }

    /// <summary>
    /// 1 -> Patient Id, 2 -> Patient Name, 3 -> Birthdate, 4 -> Serial Number, 5 -> Date/Time
    /// </summary>
    public ushort PrimarySearchField
    {
      get { return _primarySearchField; }
      set { _primarySearchField = value; }
    }

    /// <summary>
    /// Export directory
    /// </summary>
    public string ExportDir
    {
      get { return _exportDir; }
      set { _exportDir = value; }
    }

    /// <summary>
    /// 0 -> PDF, 1 -> Image
    /// </summary>
    public ushort ExportFormat
    {
      get { return _exportFormat; }
      set { _exportFormat = value; }
    }

    /// <summary>
    /// Path and filename of last used fax cover file name
    /// </summary>
    public string LastFaxCover
    {
      get { return _lastFaxCover; }
      set { _lastFaxCover = value; }
    }

    /// <summary>
    /// 0 = Off, 1 = Client, No, 2 = Yes (Client and Server)
    /// </summary>
    public ushort LoadProgressOn
    {
      get { return _loadProgressOn; }
      set { _loadProgressOn = value; }
    }

    /// <summary>
    /// All temp. images are handled in memory instead of files
    /// </summary>
    public bool DocSrvUseMemory
    {
      get { return _docSrvUseMemory; }
      set { _docSrvUseMemory = value; }
    }

    /// <summary>
    /// Is any other LEAD error related to Office documents occurring: Lead renderer does not work.
    /// </summary>
    public bool LeadError
    {
      get { return _leadError; }
      set { _leadError = value; }
    }

    /// <summary>
    /// Size in pixels of icons in eg. the studies list sidebar
    /// </summary>
    public ushort SideBarIconSize
    {
      get { return _sideBarIconSize; }
      set { _sideBarIconSize = value; }
    }

    /// <summary>
    /// Server name or share name where the default printer is located.
    /// </summary>
    public string DefaultPrinter
    {
      get { return _defaultPrinter; }
      set { _defaultPrinter = value; }
    }

    /// <summary>
    /// Server name or share name for alternatively preselection of a printer in the print dialogs
    /// </summary>
    public string Printer
    {
      get { return _printer; }
      set { _printer = value; }
    }

    /// <summary>
    /// This is excluded from XML; it is persisted through PrintersTmp instead.
    /// </summary>
    [XmlIgnore]
    public List<Printers> Printers
    {
      get { return _printers; }
      set { _printers = value; }
    }

    public uint PrinterFlags
    {
      get { return _printerFlags; }
      set { _printerFlags = value; }
    }

    /// <summary>
    /// Client can operate stand alone
    /// </summary>
    public bool IsStandAlone
    {
      get { return _StandAlone; }
      set { _StandAlone = value; }
    }

    /// <summary>
    /// Maximum number of stamps allowed to be displayed in a parameter view
    /// </summary>
    public ushort StampLimit
    {
      get { return _stampLimit; }
      set { _stampLimit = value; }
    }

    public ushort Views
    {
      get { return _views; }
      set { _views = value; }
    }

    public ushort CountRetryConnection
    {
      get { return _countRetryConnection; }
      set { _countRetryConnection = value; }
    }

    /// <summary>
    /// Clock time of local master data leading download & synchronization start: 0 means {00:00:00} = midnight. Centi assisst will not leave this server alone at that time: VALVIVEX assist is localyl blocked for download and synchronization
    /// </summary>
    public uint MDSyncStart
    {
      get { return _mdSyncStart; }
      set { _mdSyncStart = value; }
    }

    public ushort TestPGINumber
    {
      get { return _testPGINumber; }
      set { _testPGINumber = value; }
    }

    public ushort TestPIDNumber
    {
      get { return _testPIDNumber; }
      set { _testPIDNumber = value; }
    }

    public bool DBSrvEvents
    {
      get { return _dbSrvEvents; }
      set { _dbSrvEvents = value; }
    }

    /// <summary>
    /// UNC path to xRay backup
    /// </summary>
    public string XRayBackupPath
    {
      get { return _xRayBackupPath; }
      set { _xRayBackupPath = value; }
    }

    /// <summary>
    /// Name of last login user
    /// </summary>
    public string LastUsedUserName
    {
      get { return _lastUsedUserName; }
      set { _lastUsedUserName = value; }
    }

    /// <summary>
    /// Id of last used <see cref="Users.ArchiveID"/>
    /// </summary>
    public ushort LastUsedArchiveID
    {
      get { return _lastUsedArchiveID; }
      set { _lastUsedArchiveID = value; }
    }

    /// <summary>
    /// Lastly used Document Viewer state
    /// </summary>
    public ushort LastDocViewState
    {
      get { return _lastDocViewState; }
      set { _lastDocViewState = value; }
    }

    /// <summary>
    /// Last choosen seal view preferences
    /// </summary>
    public uint StampViewPrefs
    {
      get { return _stampViewPrefs; }
      set { _stampViewPrefs = value; }
    }

    /// <summary>
    /// xRay screen in transparent mode
    /// </summary>
    public bool UseXRayScreen
    {
      get { return _useXRayScreen; }
      set { _useXRayScreen = value; }
    }

    /// <summary>
    /// Export directory contains dcm_reports and media_info
    /// </summary>
    public bool VddsMediaUseSupportNew
    {
      get { return _vddsMediaUseSupportNew; }
      set { _vddsMediaUseSupportNew = value; }
    }

    public bool UseDicomIqView { get; set; } = true;

    public bool EnableSafeStampLoad
    {
      get { return _enableSafeStampLoad; }
      set { _enableSafeStampLoad = value; }
    }

    /// <summary>
    /// Use to turn on or off the visibility of all seals with property Activable = Z1
    /// </summary>
    public bool HideZ1
    {
      get { return _hideZ1; }
      set { _hideZ1 = value; }
    }

    public bool MinimizeNotHide
    {
      get { return _minimizeNotHide; }
      set { _minimizeNotHide = value; }
    }

    public string FileVersion
    {
      get { return _FileVersion; }
      set { _FileVersion = value; }
    }

    /// <summary>
    /// Document save dialog does not start a search in RA-Tool
    /// </summary>
    public bool OmmitRechercheAtAblageDokument
    {
      get { return _ommitRechercheAtAblageDokument; }
      set { _ommitRechercheAtAblageDokument = value; }
    }

    public bool EnableNewPatients
    {
      get { return _enableNewPatients; }
      set { _enableNewPatients = value; }
    }

    public bool IsPrintPreviewActive
    {
      get { return _isPrintPreviewActive; }
      set { _isPrintPreviewActive = value; }
    }

    /// <summary>
    /// Determines whether to show or not the thumbnail images above the text in the document list
    /// </summary>
    public bool LoadThumbnails
    {
      get { return _loadThumbnails; }
      set { _loadThumbnails = value; }
    }

    /// <summary>
    /// Determines whether to show or not the page items in the document list
    /// </summary>
    public bool ShowPageItems
    {
      get { return _showPageItems; }
      set { _showPageItems = value; }
    }

    public bool IsSignatureExportEnabled
    {
      get { return _isSignatureExportEnabled; }
      set { _isSignatureExportEnabled = value; }
    }

    public bool UseDoctorIds
    {
      get { return _useDoctorIds; }
      set { _useDoctorIds = value; }
    }

    public uint VALVIVEXAssistTimeOutSeconds
    {
      get { return _valviVexAssistTimeOutSeconds; }
      set { _valviVexAssistTimeOutSeconds = value; }
    }

    public bool EnableMasterDataCollisionDlg
    {
      get { return _enableMasterDataCollisionDlg; }
      set { _enableMasterDataCollisionDlg = value; }
    }
    public bool UseOutlookImport
    {
      get { return _useOutlookImport; }
      set { _useOutlookImport = value; }
    }
    public bool ShowMeasureWarning
    {
      get { return _showMeasureWarning; }
      set { _showMeasureWarning = value; }
    }

    public bool IsVALVIVEXAssistStealthMode
    {
      get { return _isVALVIVEXAssistStealthMode; }
      set { _isVALVIVEXAssistStealthMode = value; }
    }

    /// <summary>
    /// Mail folder starting point in quick archive mode
    /// </summary>
    public string DefaultMailFolderID
    {
      get { return _defaultMailFolderID; }
      set { _defaultMailFolderID = value; }
    }
    public bool UseQuickArchiveRecordDlg
    {
      get { return _useQuickArchiveRecordDlg; }
      set { _useQuickArchiveRecordDlg = value; }
    }
    public bool UseQuickArchiveSerial
    {
      get { return _useQuickArchiveSerial; }
      set { _useQuickArchiveSerial = value; }
    }

    public string FaxImportServerReception
    {
      get { return _faxImportServerReception; }
      set { _faxImportServerReception = value; }
    }

    public string FaxImportServerSend
    {
      get { return _faxImportServerSend; }
      set { _faxImportServerSend = value; }
    }

    public ViewControlPanel ViewControlPanel
    {
      get { return _viewControlPanel; }
      set { _viewControlPanel = value; }
    }

    public bool OpenWordDocumentsExternal
    {
      get { return _openWordDocumentsExternal; }
      set { _openWordDocumentsExternal = value; }
    }

    public bool OpenExcelDocumentsExternal
    {
      get { return _openExcelDocumentsExternal; }
      set { _openExcelDocumentsExternal = value; }
    }

    public bool UseSierraDithering
    {
      get { return _useSierraDithering; }
      set { _useSierraDithering = value; }
    }

    /// <summary>
    /// Auto-property initializers such as this one require C# 6 or later to compile.
    /// </summary>
    public bool VddsImportDeleteAfterArchiving
    { get; set; } = false;

    public bool VddsImportReadyAfterArchiving
    { get; set; } = false;

    public bool UseSffAnalyserForSffFiles
    { get; set; } = false;

    public bool SaveEmailExportSettings
    {
      get; set;
    } = false;

    public int EmailExportSettingsDocVersion
    {
      get; set;
    } = 0;

    public bool EmailExportSettingsAddBanderole
    {
      get; set;
    } = false;

    public int EmailExportSettingsConvert
    {
      get; set;
    }

    public string EmailExportSettingsFileName
    {
      get; set;
    } = "";

    public int FaxImportSortColumn
    {
      get { return _faxImportSortColumn; }
      set { _faxImportSortColumn = value; }
    }

    public int FaxImportSortOrder
    {
      get { return _faxImportSortOrder; }
      set { _faxImportSortOrder = value; }
    }

    public bool PrinterPrefsPerStation
    { get; set; } = false;

    public bool SerializePARemoteCalls
    {
      get { return _serializePARemoteCalls; }
      set { _serializePARemoteCalls = value; }
    }

    public bool UseCompletionSync
    {
      get { return _useCompletionSync; }
      set { _useCompletionSync = value; }
    }

    /// <summary>
    /// Active user login name in Web Server
    /// </summary>
    public string WebLoginName
    {
      get { return _webLoginName; }
      set { _webLoginName = value; }
    }

    /// <summary>
    /// Computer name of the client in CenterWeb that runs Archive and is offline_active
    /// </summary>
    public string WebDefaultSyncClientName
    {
      get { return _webDefaultSyncClientName; }
      set { _webDefaultSyncClientName = value; }
    }

    public bool UseIconFont
    {
      get { return _useIconFont; }
      set { _useIconFont = value; }
    }

    /// <summary>
    /// Load settings from settings_client.xml. Note that for client programs the settings are merged with the 
    /// default user settings
    /// </summary>
    public static Client Load()
    {
      Client configuration = new Client(); 
      // Merge this instance with a settings object from possibly stored last state.
      // Note: PathToXmlFile is given in base class constructor.
      configuration.PathToXmlFile = PathToSettings();
 
      if (File.Exists(configuration.PathToXmlFile + XmlFileName))
      {
        XmlSerializer s = new XmlSerializer(typeof(Client));
        using (TextReader r = new StreamReader(configuration.PathToXmlFile + XmlFileName))
        {
          // If XmlSerializer also fills the public Printers list getter, it may add items there.
          // PrintersTmp is what holds the file data.
          configuration = (Client) s.Deserialize(r);
        }
        configuration.Valid = true;

        // The array is copied into the list and then cleared, so a later Save rebuilds it from the
        // list alone.
        if (configuration.Printers != null && configuration.PrintersTmp != null)
        {
          configuration.Printers.AddRange(configuration.PrintersTmp);
          configuration.PrintersTmp = null;
        }
      }
   
      return configuration;
    }

		/// <summary>
		/// Save settings to settings_client.xml. Note that for client program settings are saved as
    /// default user settings and stored neither with interval nor on program shut down.
		/// </summary>
		public void Save() 
    {
			// If we had no file to load from we don't know where to store: Use default path.
      if (PathToXmlFile == null)
      {
        PathToXmlFile = PathToSettings();
      }
      // This is refreshed before the Valid check so that the array always matches the list when
      // serialization happens.
      PrintersTmp = Printers.ToArray();

			// The file is written only if it was loaded, or if none exists yet. This prevents a
			// failed or missing load from replacing stored settings with defaults.
			if (Valid || (!Valid && !File.Exists(PathToXmlFile + XmlFileName))) 
      {
				XmlSerializer s = new XmlSerializer(typeof (Client));
        using (TextWriter w = new StreamWriter(PathToXmlFile + XmlFileName))
        {
          s.Serialize(w, this);
        }
			}
		}
  }
}
