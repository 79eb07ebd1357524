// Stand-in for the archive database server: its data, kept in the SQLite file at the Data Source
// of settings_dbserver.xml, with its tables created on first use.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Runtime.InteropServices;
using Config.Settings;
using Mono.Data.Sqlite;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Archive.DbClient")]

namespace CGPACS_DBSrv
{
  internal static class Database
  {
    private const string Schema = @"
CREATE TABLE IF NOT EXISTS Archives (ArchiveID INTEGER PRIMARY KEY, ExternArchiveID INTEGER, ArchiveGroupID INTEGER, Description TEXT NOT NULL);
INSERT OR IGNORE INTO Archives (ArchiveID, ExternArchiveID, ArchiveGroupID, Description) SELECT 1, 1, 1, 'Archiv' WHERE NOT EXISTS (SELECT * FROM Archives);
CREATE TABLE IF NOT EXISTS Categories (ArchiveID INTEGER NOT NULL, Name TEXT NOT NULL);
CREATE TABLE IF NOT EXISTS DefaultFolder (ArchiveID INTEGER NOT NULL, Name TEXT NOT NULL, PRIMARY KEY (ArchiveID, Name));
CREATE TABLE IF NOT EXISTS MasterData (InternalID INTEGER PRIMARY KEY AUTOINCREMENT, ArchiveID INTEGER NOT NULL, PatientID TEXT NOT NULL, Name TEXT);
CREATE TABLE IF NOT EXISTS Folder (FolderID INTEGER PRIMARY KEY AUTOINCREMENT, ArchiveID INTEGER NOT NULL, InternalMasterDataID INTEGER NOT NULL, Name TEXT NOT NULL);
CREATE TABLE IF NOT EXISTS Document (DocumentID INTEGER PRIMARY KEY AUTOINCREMENT, ArchiveID INTEGER NOT NULL, FolderID INTEGER NOT NULL,
  InternalMasterDataID INTEGER NOT NULL, VersionNumber INTEGER NOT NULL, DocumentType INTEGER, DataSource INTEGER, CreationDate TEXT,
  PageCount INTEGER NOT NULL, Content BLOB NOT NULL);
CREATE TABLE IF NOT EXISTS DocPermission (ArchiveID INTEGER, DocumentID INTEGER, VersionNo INTEGER, PageNo INTEGER, DocPermission TEXT);
CREATE TABLE IF NOT EXISTS DoctorsLink (ArchiveID INTEGER, DocumentID INTEGER, VersionNo INTEGER, PageNo INTEGER);
CREATE TABLE IF NOT EXISTS ServerSignal (Computer TEXT, ArchiveID INTEGER, InternalMasterDataID INTEGER, FolderID INTEGER, DocumentID INTEGER, Signalled TEXT);
CREATE TABLE IF NOT EXISTS ProxyRequest (ArchiveID INTEGER, Requested TEXT);
CREATE TABLE IF NOT EXISTS Server (Kind INTEGER NOT NULL, ComputerName TEXT NOT NULL COLLATE NOCASE, ProductVersion TEXT, OSName TEXT, OSVersion TEXT,
  PRIMARY KEY (Kind, ComputerName));";

    /// <summary>
    /// The SQLite file named by the Data Source of the database settings; the server's own paths
    /// use backslashes.
    /// </summary>
    public static string FilePath
    {
      get
      {
        DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
        builder.ConnectionString = DBServer.Load().DBConnectionString;
        object dataSource;
        if (!builder.TryGetValue("Data Source", out dataSource) || ((string)dataSource).Length == 0)
        {
          throw new COMException("The database settings name no data source.", unchecked((int)0x80004005));
        }
        return ((string)dataSource).Replace('\\', Path.DirectorySeparatorChar);
      }
    }

    public static SqliteConnection Open()
    {
      string path = FilePath;
      Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
      SqliteConnection connection = new SqliteConnection("Data Source=" + path);
      connection.Open();
      Execute(connection, Schema);
      return connection;
    }

    public static int Execute(SqliteConnection connection, string sql, params object[] values)
    {
      using (SqliteCommand command = Command(connection, sql, values))
      {
        return command.ExecuteNonQuery();
      }
    }

    public static object Scalar(SqliteConnection connection, string sql, params object[] values)
    {
      using (SqliteCommand command = Command(connection, sql, values))
      {
        return command.ExecuteScalar();
      }
    }

    public static List<object[]> Rows(SqliteConnection connection, string sql, params object[] values)
    {
      List<object[]> rows = new List<object[]>();
      using (SqliteCommand command = Command(connection, sql, values))
      using (SqliteDataReader reader = command.ExecuteReader())
      {
        while (reader.Read())
        {
          object[] row = new object[reader.FieldCount];
          reader.GetValues(row);
          rows.Add(row);
        }
      }
      return rows;
    }

    /// <summary>
    /// The values take the parameters @p0, @p1, ... of the statement.
    /// </summary>
    private static SqliteCommand Command(SqliteConnection connection, string sql, object[] values)
    {
      SqliteCommand command = new SqliteCommand(sql, connection);
      for (int i = 0; i < values.Length; i++)
      {
        command.Parameters.AddWithValue("@p" + i, values[i]);
      }
      return command;
    }
  }
}
