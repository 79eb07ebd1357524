/*
 * Update steps for the 4.14 installation, built on UpdateInstallation with the server flag and the
 * main form. Server-only work either returns early or branches on _isServer. Most steps catch
 * exceptions and write them to the ArchiveInstallation log rather than stopping the update, but
 * DeleteStartmenuDirectoryOffice, RemoveFilesAndFolders and MigrateFoldersTxtToDB have no catch of
 * their own. Folder names move from a folders.txt file, found next to the database file or in the
 * data folder, into the database through a COM admin session that is logged out at the end.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Config.Settings;
using Config.WinAPIHelper;

namespace Config.Setup
{
    /// <summary>
    /// Installs the 4.14 Version.
    /// </summary>
    class Update_414 : UpdateInstallation
    {
        public Update_414(bool isServer, Config.Setup.FormMain fm) : base(isServer, fm) { }
        
        public void ActivateDocumentProcessorService()
        {
            // Only a server installation gets these service changes; on a client the method does
            // nothing.
            if (!_isServer)
                return;

            DBServer dbs = DBServer.Load();
            // IndexOf returns -1 when the provider name is absent, compared ignoring case, so a
            // Jet OLE DB connection string skips the whole block.
            if (dbs.DBConnectionString.IndexOf("Microsoft.Jet.OLEDB", StringComparison.CurrentCultureIgnoreCase) == -1)
            {
                try
                {
                    string serviceName = "VALVIVEX ARCHIVE Document Processor";
                    ConfigService.ChangeServiceStartOption(serviceName, true, true);
                    ConfigService.StartService(serviceName, 2);
                    serviceName = "VALVIVEX ARCHIVE ML Creator";
                    // The document processor is started before the ML Creator service is stopped
                    // and removed; an exception in any call skips the remaining calls and is only
                    // logged.
                    ConfigService.StopService(serviceName, 30);
                    ConfigService.RemoveService(serviceName);
                }
                catch (Exception ex)
                {
                    ArchiveInstallation.WriteLog(ex.Message);
                }
            }
        }

        public bool ConfigureDicomProxy()
        {
            try
            {
                string serviceName = "CG PACS DICOM Master Server";
                string proxyName = "VALVIVEX ARCHIVE Dicom Proxy";

                // Both services are set up and started only when the master server service is
                // installed; otherwise nothing changes.
                bool masterServerInstalled = ConfigService.IsServiceInstalled(serviceName);
                if (masterServerInstalled)
                {
                    ConfigService.ChangeServiceStartOption(proxyName, true, false);
                    ConfigService.ChangeServiceStartOption(serviceName, true, false);
                    ConfigService.StartService(serviceName, 2);
                    ConfigService.StartService(proxyName, 2);
                }
            }
            catch (Exception ex)
            {
                ArchiveInstallation.WriteLog(ex.Message);
            }

            // Returns true whether or not a step failed, so a caller cannot detect a failure from
            // the result.
            return true;
        }

        public bool EnableSerializePaRemoteCalls()
        {
            try
            {
                Config.Settings.Client client = Config.Settings.Client.Load();
                // A null from Load leaves the settings untouched; otherwise the flag is set and
                // saved at once.
                if (client != null)
                {
                    client.SerializePARemoteCalls = true;
                    client.Save();
                }
            }
            catch (Exception ex)
            {
                ArchiveInstallation.WriteLog(ex.Message);
            }
            return true;
        }

        public void DeleteStartmenuDirectoryOffice()
        {
            // The start menu path is joined by plain concatenation, so it must end with a
            // separator for the path to end in \Office.
            DirectoryInfo dirInfo = new DirectoryInfo(ArchiveInstallation.PathToStartMenu() + "Office");
            if (dirInfo.Exists)
            {
                // Files are made writable and deleted first, because DirectoryInfo.Delete without
                // recursion fails on a non-empty directory; subdirectories are not removed, so one
                // would make that call throw.
                foreach (FileInfo file in dirInfo.GetFiles())
                {
                    file.IsReadOnly = false;
                    file.Delete();
                }
                dirInfo.Delete();
            }
        }

        public void RemoveLinks48()
        {
            try
            {
                // Removes start menu entries whose names begin with PraxisArchiv or Setup; any
                // failure is silently ignored.
                string mysource = ArchiveInstallation.PathToStartMenu();
                DirectoryEx.DeleteFiles(mysource, "PraxisArchiv*");
                DirectoryEx.DeleteFiles(mysource, "Setup*");
            }
            catch (Exception)
            {
            }
        }

        public void RemoveInstallationFolderOld()
        {
            try
            {
                // The old installation folder 'alt' below the install directory gets its access
                // rights adjusted before it is deleted; errors are logged.
                DirectoryInfo dirInfo = new DirectoryInfo(Path.Combine(ArchiveInstallation._inst.InstallDir, "alt"));
                if (dirInfo.Exists)
                {
                    ArchiveInstallation.AdjustDirectoryAccessRights(dirInfo);
                    DirectoryEx.Delete(dirInfo);
                }
            }
            catch (Exception ex)
            {
                ArchiveInstallation.WriteLog(ex);
            }
        }

        public void RemoveFilesAndFolders()
        {
            ArchiveInstallation.WriteLog("Remove folder 'LeadTools' in 'Common'.");
            DirectoryEx.Delete(ArchiveFolder.Common + "LeadTools");
            ArchiveInstallation.WriteLog("Remove folder 'OCR' in the root.");
            DirectoryEx.Delete(ArchiveInstallation._inst.InstallDir + "OCR");
            ArchiveInstallation.WriteLog("Remove folder 'Help' in 'Client'.");
            DirectoryEx.Delete(ArchiveInstallation._inst.InstallDir + @"Client\Help");
            // The shared install folder and the DBWorker folder are removed only on a server.
            if (_isServer)
            {
                ArchiveInstallation.WriteLog("Remove folder 'install' in 'LORRENEX'.");
                DirectoryEx.Delete(ArchiveInstallation._inst.CommonSharedFolder + "install");
                ArchiveInstallation.WriteLog("Remove folder 'DBWorker' in 'Admin'.");
                DirectoryEx.Delete(ArchiveFolder.Admin + "DBWorker");
            }
        }

        public void MigrateFoldersTxtToDB()
        {
            List<string> defFolders = new List<string>();
            string fullName;

            // Without a folders.txt in either location nothing is read and the database is not
            // touched.
            if (PathToTxtFile(out fullName))
            {
                using (TextReader tr = new StreamReader(fullName, System.Text.Encoding.Default))
                {
                    // Peek returns -1 at the end of the stream, so every line, empty ones
                    // included, is collected; empty lines are skipped when inserting.
                    while (tr.Peek() != -1)
                    {
                        string zeile = tr.ReadLine();
                        defFolders.Add(zeile);
                    }
                }

                InsertIntoDatabase(defFolders);
            }
        }

        private bool PathToTxtFile(out string fullFileName)
        {
            DBServer dbServer = DBServer.Load();
            System.Data.Common.DbConnectionStringBuilder builder = new System.Data.Common.DbConnectionStringBuilder { ConnectionString = dbServer.DBConnectionString };
            // Example: a Data Source of C:\Data\archive.mdb gives C:\Data\folders.txt; if that
            // file is missing, folders.txt in ArchiveFolder.Data is tried instead.
            fullFileName = Path.GetDirectoryName((string)builder["Data Source"]) + @"\folders.txt";
            bool res = File.Exists(fullFileName);
            if (!res)
            {
                fullFileName = Config.Settings.ArchiveFolder.Data + "folders.txt";
                res = File.Exists(fullFileName);
            }
            return res;
        }

        private void InsertIntoDatabase(List<string> defFolders)
        {
            CGPACS_DBSrv.CDBServer server = null;
            CGPACS_DBSrv.CFolderAdm folderAdm = null;
            uint id = 0;

            try
            {
                server = new CGPACS_DBSrv.CDBServer();
                // AdmLogin fills id by reference; id stays 0 if the login never succeeds, which
                // the finally block uses to decide on logout.
                server.AdmLogin("ADMIN_USER", "ADMIN_PASSWORD", ref id);
                folderAdm = new CGPACS_DBSrv.CFolderAdm();
                foreach (string defFolder in defFolders)
                {
                    // Empty lines are skipped so that no nameless folder is created. A folder that
                    // cannot be inserted, such as one that exists already, is logged, and the
                    // remaining ones are still inserted.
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
                // Logout runs only after a login produced a nonzero id, even when inserting failed
                // part way.
                if (server != null && id != 0)
                {
                    server.Logout(id);
                    folderAdm = null;
                    server = null;
                }
            }
        }
    }
}
