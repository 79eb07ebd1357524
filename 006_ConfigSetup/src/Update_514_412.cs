/*
 * Performs update-time migrations for an existing installation. MigrateDbServerIni copies two
 * settings from the database server's INI file into the stored DBServer settings, and
 * MigrateFoldersTxtToDB loads a text file of default folder names into the database. For the
 * folder migration, PathToTxtFile locates the file, every line is read into a list, and
 * InsertIntoDatabase inserts the non-empty ones inside an admin session, logging errors rather
 * than throwing them.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Security.Principal;

using CGPACS_DBSrv;
using Config.Settings;
using Config.WinAPIHelper;

namespace Config.Setup
{
    /// <summary>
    /// Summary description for Update_514_412.
    /// </summary>
    internal class Update_514_412 : UpdateInstallation
    {
        public Update_514_412(bool isServer, FormMain fm)
            : base(isServer, fm)
        {
        }

        /// <summary>
        /// The INI values are read as integers and converted, so any nonzero value becomes true and
        /// 0 becomes false; the loaded DBServer object is saved only after both fields are set.
        /// </summary>
        public void MigrateDbServerIni()
        {
            DBServer ds = DBServer.Load();

            IniEdit iniEntry = new IniEdit(Path.Combine(ArchiveInstallation._inst.InstallDir, @"Server\DBSrv", "DBSrv.ini"), "DBSERVER");
            ds.OracleReconnect = Convert.ToBoolean(iniEntry.ReadKeyAsInt("ORA_RECONNECT"));
            ds.TerminateOnFailure = Convert.ToBoolean(iniEntry.ReadKeyAsInt("TERMINATE_ON_FAILURE"));

            ds.Save();
        }

        /// <summary>
        /// Nothing happens when no folders.txt is found; an empty file still reaches
        /// InsertIntoDatabase with an empty list, which inserts nothing.
        /// </summary>
        public void MigrateFoldersTxtToDB()
        {
            List<string> defaultFolders = new List<string>();
            string fileName = "";
            if (PathToTxtFile(out fileName))
            {
                // Open the file to read from.
                using (TextReader tr = new StreamReader(fileName, Encoding.Default))
                {
                    // Peek returns -1 at end of input, so the loop reads every line, blank ones
                    // included; blanks are skipped when inserting.
                    while (tr.Peek() != -1)
                    {
                        string content = tr.ReadLine();
                        defaultFolders.Add(content);
                    }
                }
                InsertIntoDatabase(defaultFolders);
            }
        }

        private bool PathToTxtFile(out string fullFileName)
        {
            DBServer ds = DBServer.Load();
            OleDbConnectionStringBuilder builder = new OleDbConnectionStringBuilder(ds.DBConnectionString);
            // The file is first looked for beside the data source named in the OLE DB connection
            // string; with a data source of C:\Data\archive.mdb this gives C:\Data\folders.txt.
            fullFileName = Path.GetDirectoryName(builder.DataSource) + @"\folders.txt";
            bool found = File.Exists(fullFileName);
            if (!found)
            {
                // Fallback location; the name is appended without a separator, so
                // ArchiveFolder.Data is expected to end with one.
                fullFileName = ArchiveFolder.Data + "folders.txt";
                found = File.Exists(fullFileName);
            }
            return found;
        }

        private void InsertIntoDatabase(List<string> defFolders)
        {
            CDBServer server = null;
            CFolderAdm folderAdm = null;
            uint id = 0;
            try
            {
                server = new CDBServerClass();
                // The id stays 0 if the login fails, and the finally block then skips Logout.
                server.AdmLogin("<admin-user>", "<admin-password>", ref id);
                folderAdm = new CFolderAdmClass();
                // A folder that cannot be inserted, such as one that exists already, is logged,
                // and the remaining lines are still inserted.
                foreach (string defFolder in defFolders)
                {
                    if (defFolder.Length > 0)
                    {
                        try
                        {
                            folderAdm.PutNewDefaultFolder((int)id, 0, defFolder, 0, true);
                        }
                        catch (Exception ex)
                        {
                            ArchiveInstallation.WriteLog(ex);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ArchiveInstallation.WriteLog(ex);
            }
            finally
            {
                if ((server != null) && (id != 0))
                {
                    server.Logout(id);
                    folderAdm = null;
                    server = null;
                }
            }
        }
    }
}
