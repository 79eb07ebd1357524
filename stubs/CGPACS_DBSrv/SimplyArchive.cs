// Stand-in for the archive database server's COM library: the simple archiving session of
// CSimplyArchiveClass, its licence configuration and the server's signal, over the SQLite file of
// Database. The login shows no dialog, and the licence configuration licenses no module. The
// interfaces carry GUIDs of their own, by which QuerySrvInterface tells them apart.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using DataSrc;
using Mono.Data.Sqlite;

namespace CGPACS_DBSrv
{
  public enum TeServerSignalTraits
  {
    Signal_Trait_None = 0,
    Signal_Trait_DBIndex = 1
  }

  [Guid("E33D8CAC-F1FB-4035-8B19-9685C990237D")]
  public interface ILicenseConfig
  {
    /// <summary>
    /// Above 0 when the module is licensed.
    /// </summary>
    int IsModuleLicensed(int module);

    /// <summary>
    /// Checks the licence and stores it when it is valid; false when it is refused.
    /// </summary>
    bool SetLicense(string name, string serial, string key);
  }

  [Guid("13EEECFF-6888-40F2-A6C5-DCAB53B8C8D4")]
  public struct TArchiveInfo
  {
    public ushort ushArchiveID;
    /// <summary>
    /// The description as zero-terminated bytes.
    /// </summary>
    public sbyte[] sDescription;
  }

  public interface IDBServer
  {
    void AdmLogin(string user, string password, ref uint sessionId);
    void Logout(uint sessionId);
    /// <summary>
    /// The archive at the index, in the order of their ids; an index past the last throws.
    /// </summary>
    void GetAvailableArchivesEx(uint sessionId, uint index, ref TArchiveInfo info);
    void ExecuteSQLCommand(uint sessionId, string sql);
    void SignalNewDoc(uint userRights, TeServerSignalTraits traits, string computer, ushort archiveId, int internalMasterDataId, uint folderId, uint documentId, int count);
  }

  /// <summary>
  /// The server table: the computers that serve the archive, by kind (the fax server is kind 2).
  /// PassId opens it; every other call needs it first.
  /// </summary>
  [Guid("46612117-CB66-4D89-89B4-D936EE68341C")]
  public interface IArchiveSystemConfig
  {
    void PassId(int id);
    object ServerName(int kind);
    void UpdateServerInformation(int kind, string computer, string productVersion, string osName, string osVersion);
    void RemoveServerInformation(int kind, string computer);
  }

  [ComImport]
  [Guid("5D15C3A8-7A0C-41CF-B19F-401E7DEFA276")]
  [CoClass(typeof(CDBServerClass))]
  public interface CDBServer : IDBServer
  {
  }

  /// <summary>
  /// The default folders that new patients get: in every archive (archive id 0 with allArchives
  /// set) or in one archive.
  /// </summary>
  [Guid("397C507E-4E85-4CE5-A302-1C9A7CC1A599")]
  public interface IFolderAdm
  {
    void PutNewDefaultFolder(int sessionId, int archiveId, string name, int parentId, bool allArchives);
    void GetDefaultFolders(int sessionId, int archiveId, out object folders);
    void DeleteFolder(int sessionId, int archiveId, string name, bool allArchives);
  }

  [ComImport]
  [Guid("38F3B6E7-3941-4C2E-BD65-DBB0C2CAF5CE")]
  [CoClass(typeof(CFolderAdmClass))]
  public interface CFolderAdm : IFolderAdm
  {
  }

  public class CFolderAdmClass : CFolderAdm
  {
    public void PutNewDefaultFolder(int sessionId, int archiveId, string name, int parentId, bool allArchives)
    {
      using (SqliteConnection db = Database.Open())
      {
        if (Database.Execute(db, "INSERT OR IGNORE INTO DefaultFolder (ArchiveID, Name) VALUES (@p0, @p1)", allArchives ? 0 : archiveId, name) == 0)
        {
          throw new COMException("Der Standardordner " + name + " ist bereits vorhanden.", E_FAIL);
        }
      }
    }

    /// <summary>
    /// The names of the archive's default folders, or null when it has none.
    /// </summary>
    public void GetDefaultFolders(int sessionId, int archiveId, out object folders)
    {
      using (SqliteConnection db = Database.Open())
      {
        List<object[]> rows = Database.Rows(db, "SELECT Name FROM DefaultFolder WHERE ArchiveID = @p0 ORDER BY rowid", archiveId);
        folders = rows.Count == 0 ? null : rows.ConvertAll(r => (string)r[0]).ToArray();
      }
    }

    public void DeleteFolder(int sessionId, int archiveId, string name, bool allArchives)
    {
      using (SqliteConnection db = Database.Open())
      {
        Database.Execute(db, "DELETE FROM DefaultFolder WHERE ArchiveID = @p0 AND Name = @p1", allArchives ? 0 : archiveId, name);
      }
    }

    private const int E_FAIL = unchecked((int)0x80004005);
  }

  [Guid("EA0BF6A3-E540-40D8-8A2A-110C58EA49DF")]
  public interface ISimplyArchive
  {
    void InitWithLoginGui(ref ushort defaultArchiveId, ref ushort archiveId);
    void QuerySrvInterface(ref Guid riid, ref IntPtr ppv, ref uint userRights);
    void CheckMD(string patientId, ref int internalMasterDataId, ref IntPtr patientList);
    void GetDataEx(int hwnd, ref ushort documentVersion, ref ushort archiveId, ref int documentNo, ref string loginInfo);
    void ArchiveWithDocumentGUI(string file, ICGDocumentRecord record, int internalMasterDataId, ref int pageCount);
    void SendAnalyseDefiToCNProxy();
    void ArchiveDocPermissionLink(ICGDocPermissionRecord record);
    void ArchiveDoctorsLink(ICGDoctorsRecord record);
    void DisconnectEx();
  }

  /// <summary>
  /// The licence configuration of the stand-in: no module is licensed, and every licence is
  /// refused.
  /// </summary>
  public class CLicenseConfigClass : ILicenseConfig
  {
    public int IsModuleLicensed(int module)
    {
      return 0;
    }

    public bool SetLicense(string name, string serial, string key)
    {
      return false;
    }
  }

  public class CDBServerClass : CDBServer, IArchiveSystemConfig
  {
    private const int E_ACCESSDENIED = unchecked((int)0x80070005);
    private static uint _lastSession;
    private bool _passed;

    /// <summary>
    /// Every administrator login opens a new session; the session id is never 0.
    /// </summary>
    public void AdmLogin(string user, string password, ref uint sessionId)
    {
      using (Database.Open())
      {
        sessionId = ++_lastSession;
      }
    }

    public void Logout(uint sessionId)
    {
    }

    public void GetAvailableArchivesEx(uint sessionId, uint index, ref TArchiveInfo info)
    {
      using (SqliteConnection db = Database.Open())
      {
        List<object[]> rows = Database.Rows(db, "SELECT ArchiveID, Description FROM Archives ORDER BY ArchiveID LIMIT 1 OFFSET @p0", index);
        if (rows.Count == 0) throw new COMException("No more archives.", unchecked((int)0x80004005));
        info.ushArchiveID = Convert.ToUInt16(rows[0][0]);
        // The server's characters are those of the ANSI code page of a German Windows.
        info.sDescription = Array.ConvertAll(System.Text.Encoding.GetEncoding(1252).GetBytes((string)rows[0][1] + "\0"), b => (sbyte)b);
      }
    }

    /// <summary>
    /// Runs an administrator's SQL statement on the database.
    /// </summary>
    public void ExecuteSQLCommand(uint sessionId, string sql)
    {
      using (SqliteConnection db = Database.Open())
      {
        Database.Execute(db, sql);
      }
    }

    public void PassId(int id)
    {
      _passed = true;
    }

    /// <summary>
    /// The computers of the kind, or null when there are none.
    /// </summary>
    public object ServerName(int kind)
    {
      using (SqliteConnection db = Passed())
      {
        List<object[]> rows = Database.Rows(db, "SELECT ComputerName FROM Server WHERE Kind = @p0 ORDER BY ComputerName", kind);
        return rows.Count == 0 ? null : rows.ConvertAll(r => (string)r[0]).ToArray();
      }
    }

    /// <summary>
    /// Adds the computer as a server of the kind, or updates its versions.
    /// </summary>
    public void UpdateServerInformation(int kind, string computer, string productVersion, string osName, string osVersion)
    {
      using (SqliteConnection db = Passed())
      {
        Database.Execute(db, "INSERT OR REPLACE INTO Server (Kind, ComputerName, ProductVersion, OSName, OSVersion) VALUES (@p0, @p1, @p2, @p3, @p4)",
          kind, computer, productVersion, osName, osVersion);
      }
    }

    public void RemoveServerInformation(int kind, string computer)
    {
      using (SqliteConnection db = Passed())
      {
        Database.Execute(db, "DELETE FROM Server WHERE Kind = @p0 AND ComputerName = @p1 COLLATE NOCASE", kind, computer);
      }
    }

    private SqliteConnection Passed()
    {
      if (!_passed) throw new COMException("Access denied.", E_ACCESSDENIED);
      return Database.Open();
    }

    /// <summary>
    /// Records the signal that a new document is there, which the server hands to its clients.
    /// </summary>
    public void SignalNewDoc(uint userRights, TeServerSignalTraits traits, string computer, ushort archiveId, int internalMasterDataId, uint folderId, uint documentId, int count)
    {
      using (SqliteConnection db = Database.Open())
      {
        Database.Execute(db, "INSERT INTO ServerSignal (Computer, ArchiveID, InternalMasterDataID, FolderID, DocumentID, Signalled) VALUES (@p0, @p1, @p2, @p3, @p4, @p5)",
          computer, archiveId, internalMasterDataId, folderId, documentId, DateTime.Now.ToString("s"));
      }
    }
  }

  public class CSimplyArchiveClass : ISimplyArchive
  {
    private const int E_FAIL = unchecked((int)0x80004005);
    private SqliteConnection _db;
    private ushort _archiveId;

    /// <summary>
    /// Logs in without a dialog into the archive with the lowest id.
    /// </summary>
    public void InitWithLoginGui(ref ushort defaultArchiveId, ref ushort archiveId)
    {
      _db = Database.Open();
      _archiveId = Convert.ToUInt16(Database.Scalar(_db, "SELECT MIN(ArchiveID) FROM Archives"));
      defaultArchiveId = _archiveId;
      archiveId = _archiveId;
    }

    /// <summary>
    /// Hands out the licence configuration or the database server as an interface pointer.
    /// </summary>
    public void QuerySrvInterface(ref Guid riid, ref IntPtr ppv, ref uint userRights)
    {
      Session();
      object server;
      if (riid == typeof(ILicenseConfig).GUID) server = new CLicenseConfigClass();
      else if (riid == typeof(IDBServer).GUID) server = new CDBServerClass();
      else throw new InvalidCastException("No such interface supported");
      ppv = Marshal.GetIUnknownForObject(server);
      userRights = 0;
    }

    /// <summary>
    /// The internal id of the patient with the id in the archive, or 0.
    /// </summary>
    public void CheckMD(string patientId, ref int internalMasterDataId, ref IntPtr patientList)
    {
      object id = Database.Scalar(Session(), "SELECT InternalID FROM MasterData WHERE ArchiveID = @p0 AND PatientID = @p1", _archiveId, patientId);
      internalMasterDataId = id == null ? 0 : Convert.ToInt32(id);
    }

    /// <summary>
    /// The target of a new document: the archive of the login and its most recently added patient,
    /// or no patient (0, the archive's inbox) when it has none.
    /// </summary>
    public void GetDataEx(int hwnd, ref ushort documentVersion, ref ushort archiveId, ref int documentNo, ref string loginInfo)
    {
      object id = Database.Scalar(Session(), "SELECT MAX(InternalID) FROM MasterData WHERE ArchiveID = @p0", _archiveId);
      documentNo = id is DBNull ? 0 : Convert.ToInt32(id);
      archiveId = _archiveId;
      documentVersion = 1;
      loginInfo = Environment.UserName;
    }

    /// <summary>
    /// Stores the TIFF file as a new document in the print folder of the patient, fills the
    /// record's archive, folder, document and version, and gives the number of pages.
    /// </summary>
    public void ArchiveWithDocumentGUI(string file, ICGDocumentRecord record, int internalMasterDataId, ref int pageCount)
    {
      SqliteConnection db = Session();
      byte[] content = File.ReadAllBytes(file);
      using (Image image = Image.FromStream(new MemoryStream(content)))
      {
        pageCount = image.GetFrameCount(FrameDimension.Page);
      }

      object folder = Database.Scalar(db, "SELECT FolderID FROM Folder WHERE ArchiveID = @p0 AND InternalMasterDataID = @p1 AND Name = 'Ausdrucke'", _archiveId, internalMasterDataId);
      if (folder == null)
      {
        Database.Execute(db, "INSERT INTO Folder (ArchiveID, InternalMasterDataID, Name) VALUES (@p0, @p1, 'Ausdrucke')", _archiveId, internalMasterDataId);
        folder = Database.Scalar(db, "SELECT last_insert_rowid()");
      }

      Database.Execute(db, "INSERT INTO Document (ArchiveID, FolderID, InternalMasterDataID, VersionNumber, DocumentType, DataSource, CreationDate, PageCount, Content) " +
        "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8)",
        _archiveId, folder, internalMasterDataId, record.VersionNumber, record.DocumentType, record.DataSource, record.CreationDate.ToString("s"), pageCount, content);
      record.ArchiveID = _archiveId;
      record.FolderID = Convert.ToUInt32(folder);
      record.DocumentID = Convert.ToUInt32(Database.Scalar(db, "SELECT last_insert_rowid()"));
    }

    /// <summary>
    /// Asks the proxy to archive the analysis definition; the request waits in the database.
    /// </summary>
    public void SendAnalyseDefiToCNProxy()
    {
      Database.Execute(Session(), "INSERT INTO ProxyRequest (ArchiveID, Requested) VALUES (@p0, @p1)", _archiveId, DateTime.Now.ToString("s"));
    }

    public void ArchiveDocPermissionLink(ICGDocPermissionRecord record)
    {
      Database.Execute(Session(), "INSERT INTO DocPermission (ArchiveID, DocumentID, VersionNo, PageNo, DocPermission) VALUES (@p0, @p1, @p2, @p3, @p4)",
        record.ArchiveID, record.DocumentID, record.VersionNo, record.PageNo, record.DocPermission);
    }

    public void ArchiveDoctorsLink(ICGDoctorsRecord record)
    {
      Database.Execute(Session(), "INSERT INTO DoctorsLink (ArchiveID, DocumentID, VersionNo, PageNo) VALUES (@p0, @p1, @p2, @p3)",
        record.ArchiveID, record.DocumentID, record.VersionNo, record.PageNo);
    }

    public void DisconnectEx()
    {
      Session().Dispose();
      _db = null;
    }

    /// <summary>
    /// The database of the login; every call needs one, as the server's calls need a session.
    /// </summary>
    private SqliteConnection Session()
    {
      if (_db == null) throw new COMException("Not logged in.", E_FAIL);
      return _db;
    }
  }
}
