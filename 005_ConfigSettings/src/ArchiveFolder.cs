using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;

namespace Config.Settings
{
  /// <summary>
  /// Wraps getting the various <see cref="Settings.Installation"/> folders.
  /// </summary>
  [SuppressMessage("ReSharper", "MemberCanBePrivate.Global")]
  public class ArchiveFolder
  {
    // ReSharper disable once InconsistentNaming
    private static readonly Installation InstallationConfig = Installation.Load();

    /// <summary>
    /// These loads run once, in the static initializer, when ArchiveFolder is first touched. Later
    /// changes to the XML files are not seen until the process restarts.
    /// </summary>
    private static readonly DicomMasterServer DicomConfig = DicomMasterServer.Load();
    private static readonly DBServer DBServerConfig = DBServer.Load();

    /// <summary>
    /// Program data folder "C:\ProgramData\SYSALIN\Archive\"
    /// </summary>
    public static string ProgramData
    {
      // This is built from CommonApplicationData, not from Installation, so it resolves even when
      // no installation settings exist. It keeps its trailing backslash so file names can be
      // appended directly.
      get { return (Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\SYSALIN\Archive\"); }
    }

    /// <summary>
    /// Settings folder
    /// </summary>
    public static string Settings
    {
      get { return (Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\SYSALIN\Archive\Configuration\"); }
    }

    /// <summary>
    /// Folder of server programs
    /// </summary>
    public static string Admin
    {
      // Path.Combine adds no trailing separator, so one is appended here. Callers concatenate file
      // names onto these folder strings.
      get { return Path.Combine(InstallationConfig.InstallDir, "Admin") + @"\"; }
    }

    /// <summary>
    /// Backup folder
    /// </summary>
    public static string Backup
    {
      get { return Path.Combine(InstallationConfig.InstallDir, "Backup") + @"\"; }
    }

    /// <summary>
    /// Share folder of all Archive programs
    /// </summary>
    public static string Cgpacs
    {
      // This is returned exactly as stored in the installation settings, so there is no guarantee
      // of a trailing backslash, unlike the Combine-based folders.
      get { return InstallationConfig.CommonSharedFolder; }
    }

    /// <summary>
    /// Folder containing setup files for deploying Archive
    /// </summary>
    public static string Setup
    {
      get { return InstallationConfig.SetupSharedFolder; }
    }

    /// <summary>
    /// Folder of the client programs
    /// </summary>
    public static string Client
    {
      get { return (Path.Combine(InstallationConfig.InstallDir, "Client") + @"\"); }
    }

    /// <summary>
    /// Folder of html help files
    /// </summary>
    public static string Help
    {
      // Help is derived from Client, so moving Client also moves Help and HelpFileHtml.
      get { return Path.Combine(Client, "Help") + @"\"; }
    }

    /// <summary>
    /// Path to Archive manual as PDF
    /// </summary>
    public static string HelpFilePdf
    {
      // The second argument holds an embedded backslash. Path.Combine accepts it as a relative
      // segment, giving Setup + "Support\Manual\Manual.pdf".
      get { return Path.Combine(Setup, @"Support\Manual", "Manual.pdf"); }
    }

    /// <summary>
    /// Path to Archive manual as HTML 
    /// </summary>
    public static string HelpFileHtml
    {
      get { return Path.Combine(Help, "index.html"); }
    }

    /// <summary>
    /// Folder with optical character recognition tessdata files
    /// </summary>
    public static string Ocr
    {
      get { return Path.Combine(Client, "OCR") + @"\"; }
    }

    /// <summary>
    /// Temp folder
    /// </summary>
    public static string Temp
    {
      get { return InstallationConfig.TempDir; }
    }
    /// <summary>
    /// Folder of the common components
    /// </summary>
    public static string Common
    {
      get { return (Path.Combine(InstallationConfig.InstallDir, "Common") + @"\"); }
    }

    /// <summary>
    /// External libraries installed in the program directories. <br/>
    /// Typically that are LEAD libraries for image processing, PLM libraries for medical image processing, 3rd party ActiveX controls, components, etc.<br/>
    /// </summary>
    public static string CommonLibs
    {
      // CommonLibs, Fax, CdRec and Printer are all nested under Common, so they follow InstallDir.
      get { return (Path.Combine(Common, "libs") + @"\"); }
    }

    /// <summary>
    /// Fax server settings and resulting document import directory
    /// </summary>
    public static string Fax
    {
      get { return (Path.Combine(Common, "FaxSrv") + @"\"); }
    }

    /// <summary>
    /// Command Line Recognizer
    /// </summary>
    public static string CdRec
    {
      get { return (Path.Combine(Common, "CDRec") + @"\"); }
    }

    /// <summary>
    /// Dicom Printer data exchange directory
    /// </summary>
    public static string Printer
    {
      get { return (Path.Combine(Common, "Printer") + @"\"); }
    }

    /// <summary>
    /// Folder containing the database
    /// </summary>
    public static string Data
    {
      get { return Path.Combine(InstallationConfig.InstallDir, "Data") + @"\"; }
    }

    /// <summary>
    /// Folder to store index and full text search data
    /// </summary>
    public static string DokuServ
    {
      get { return Path.Combine(Data, "DokuServ") + @"\"; }
    }

    /// <summary>
    /// Offline: Folder where program resource files are stored
    /// </summary>
    public static string Res
    {
      get { return Path.Combine(InstallationConfig.InstallDir, "Res") + @"\"; }
    }

    /// <summary>
    /// Folder to write trace files
    /// </summary>
    public static string Trace
    {
      get { return Path.Combine(InstallationConfig.InstallDir, "Trace") + @"\"; }
    }

    /// <summary>
    /// Folder containing Dicom Worklist file Dicom.sql (or .wl)
    /// </summary>
    public static string DicomWorklist
    {
      // The literal already ends in a backslash, so no extra separator is appended here.
      get { return Path.Combine(InstallationConfig.InstallDir, "Server\\DcmSrv\\Worklist\\"); }
    }

    /// <summary>
    /// Folder where Dicom images are stored that are sent to the Dicom Interface via <see cref="DicomMasterServer.DirToWatch"/>
    /// </summary>
    public static string DicomStore
    {
      // This reads DirToWatch from the DicomMasterServer settings, loaded once at type
      // initialization.
      get { return DicomConfig.DirToWatch; }
    }

    /// <summary>
    /// Folder of the database file. Note: Only valid for JET PSDboaccess style DB Connection strings.
    /// </summary>
    public static string FolderToAccessDB
    {
      get
      {
        const string dataSrc = "Data Source=";
        // This is an ordinal-sensitive substring search: "data source=" in lower case is not
        // found, and an empty string is returned.
        var index = DBServerConfig.DBConnectionString.IndexOf(dataSrc);
        if (index == -1)
        {
          return string.Empty;
        }
        // Index now points to the first character of the value. For "Provider=X;Data
        // Source=C:\Db\a.mdb;", index lands on 'C'.
        index += dataSrc.Length;

        // Without a terminating ';' the value runs to the end of the string.
        var indexMax = DBServerConfig.DBConnectionString.IndexOf(";", index);
        if (indexMax == -1)
        {
          indexMax = DBServerConfig.DBConnectionString.Length;
        }
        // This catches an empty value such as "Data Source=;", which would otherwise pass a
        // zero-length string to Path.GetDirectoryName.
        if (index >= indexMax)
        {
          return string.Empty;
        }

        // For "Data Source=C:\Db\a.mdb" this yields "C:\Db". The result has no trailing backslash,
        // unlike the other folders.
        return Path.GetDirectoryName(DBServerConfig.DBConnectionString.Substring(index, indexMax - index));
      }
    }
  }
}
