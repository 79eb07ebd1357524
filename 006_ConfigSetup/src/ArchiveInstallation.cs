/*
 * Prepares an archive product installation by writing default and initial XML settings for client
 * and server, copying the setup tree from a source directory to a setup share, and creating
 * shortcuts, shares and directory rights. The installation settings, installation properties and
 * log writer are static, so every instance shares them. InstallationSettings, and for the copy and
 * server methods InstallationProps, must be set before the other methods run, because those
 * methods read them without null checks. InitClientXmlSettings builds the share paths as UNC paths
 * from ServerName, and InitServerXmlSettings builds them from InstallDir. CopySetupFiles writes
 * into SetupSharedFolder, so the matching Init method must run first; while it copies, a
 * background worker keeps reporting the percentage already copied to the main form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Net.Sockets;
using System.Security.Principal;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Xml.XPath;

using System.Security.AccessControl;

using Config.Settings;
using Config.WinAPIHelper;

using Microsoft.VisualBasic.Devices;
using Config.Setup.Properties;
using System.ComponentModel;
using System.Threading;

namespace Config.Setup
{
    /// <summary>
    /// IDisposable is implemented only to close the shared static log writer.
    /// </summary>
    class ArchiveInstallation : IDisposable
    {
        #region PRIVATE VARIABLES
        /// <summary>
        /// Receives the copy-progress text from the background worker's progress handler.
        /// </summary>
        private FormMain _mainForm;
        /// <summary>
        /// Static, so a value set through one instance is seen by every other instance and by the
        /// static PathToStartMenu.
        /// </summary>
        protected static Installation _inst;
        protected static InstallationProperties _instProps;
        /// <summary>
        /// While this is null, for example before the first construction, after Dispose or when the
        /// file could not be created, WriteLog returns without writing.
        /// </summary>
        protected static TextWriter _twLog = null;
        /// <summary>
        /// Holds the message of the last exception passed to WriteLog(Exception).
        /// </summary>
        protected static string _lastError = "";
        #endregion

        #region PROPERTIES
        public Installation InstallationSettings
            {
              get
              {
                return _inst;
              }
              set
              {
                _inst = value;
              }
            }
        public InstallationProperties InstallationProps
          {
            get
            {
              return _instProps;
            }
            set
            {
              _instProps = value;
            }
          }

        public string LastError
        {
            get { return _lastError; }
            private set { _lastError = value; }
        }
        #endregion

        /// <summary>
        /// Runs the size polling in bgw_fileSize_DoWork while CopySetupFiles copies on the calling
        /// thread.
        /// </summary>
        private BackgroundWorker bgw_fileSize = new BackgroundWorker();
        public ArchiveInstallation(FormMain fm)
          : base()
          {
            _mainForm = fm;
            try
            {
                // Only the first instance, or the first one after Dispose, opens the log.
                // File.CreateText overwrites an existing file, so each opening starts a new log,
                // and a failure is swallowed and leaves logging off.
                if (_twLog == null)
                {
                    _twLog = File.CreateText(ArchiveFolder.ProgramData + "config.setup.exe.log");
                }
            }
            catch (Exception) { }

            //Handle updating of progressbar for file-size-copy
            bgw_fileSize.WorkerReportsProgress = true;
            // Cancellation is the only way the polling loop in DoWork ends, and CopySetupFiles
            // requests it when it finishes.
            bgw_fileSize.WorkerSupportsCancellation = true;
            bgw_fileSize.DoWork += new DoWorkEventHandler(bgw_fileSize_DoWork);
            bgw_fileSize.ProgressChanged += new ProgressChangedEventHandler(bgw_fileSize_ProgressChanged);
            bgw_fileSize.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_fileSize_RunWorkerCompleted);
          }
        /// <summary>
        /// This closes the shared static writer and resets it, so that the next instance opens
        /// the log again.
        /// </summary>
        public void Dispose()
        {
          if (_twLog != null)
            {
              _twLog.Flush();
              _twLog.Close();
              _twLog = null;
            }
        }
        /// <summary>
        /// Each line is prefixed with the short time and flushed at once, so the log stays complete
        /// if the process ends abruptly. Write errors are swallowed.
        /// </summary>
        public static void WriteLog(string msg)
          {
            if (_twLog == null)
              return;
            try
              {
                _twLog.WriteLine(DateTime.Now.ToShortTimeString() + " - " + msg);
                _twLog.Flush();
              }
            catch (Exception) 
            { 
            }
          }
        /// <summary>
        /// msg is a composite format string: "Failed to copy file {0}." with "Setup.exe" logs
        /// "Failed to copy file Setup.exe.".
        /// </summary>
        public static void WriteLog(string msg, params object[] list)
          {
            WriteLog(String.Format(msg, list));
          }
        /// <summary>
        /// Only the message is stored in LastError and logged, not the exception type or stack
        /// trace.
        /// </summary>
        public static void WriteLog(Exception ex)
        {
            _lastError = ex.Message;
            WriteLog(_lastError);
        }
        /// <summary>
        /// Saves default instances of the client-side settings objects. A failure while saving
        /// Client is ignored, while a failure in any later Save propagates to the caller.
        /// </summary>
        public void CreateEmptyClientXmlSettings()
          {
            DSGeneral dsgen;
            DSVideo dsvid;
            DSScanner dsscan;
            FootSwitch fs;
            FaxManager fax;
            DicomViewer dcmViewer;
            MedicalDisk medDisk;
            string vidstr;

            try
            {
              Client client = new Client();
              client.Save();
            }
            catch (Exception) { }

            dsgen = new DSGeneral();
            dsgen.Save();

            dsvid = new DSVideo();
            // InstallDir is expected to end with a separator: "C:\App\" gives
            // "C:\App\Tmp\Capture1.avi". An empty InstallDir falls back to the %tmp% directory.
            if( _inst.InstallDir.Length > 0 )
                vidstr = _inst.InstallDir + "Tmp";
            else
                vidstr = System.Environment.GetEnvironmentVariable("tmp");

            dsvid.CaptureFile = vidstr + "\\Capture1.avi";
            dsvid.Valid = true;
            dsvid.Save();

            dsscan = new DSScanner();
            dsscan.Valid = true;
            dsscan.Save();

            fs = new FootSwitch();
            fs.Save();

            fax = new FaxManager();
            fax.Save();

            dcmViewer = new DicomViewer();
            dcmViewer.Save();

            medDisk = new MedicalDisk();
            medDisk.Save();
          }
        /// <summary>
        /// Saves default server-side settings, and any failing Save propagates.
        /// </summary>
        public void CreateEmptyServerXmlSettings()
          {
            DicomMasterServer dicomSrv = new DicomMasterServer();
            dicomSrv.Save();

            DocServer docSrv = new DocServer();
            docSrv.Save();

            DBServer dbSrv = new DBServer();
            // Pending jobs are disabled for every product except Moviestar.
            dbSrv.DisablePendingJobs = _inst.ProductID != (ushort)ProductID.Moviestar;
            dbSrv.Save();

            InBoxOptimizer inBoxOpt = new InBoxOptimizer();
            inBoxOpt.Save();
          }
        /// <summary>
        /// Points the client at a single server and completes the client-side installation,
        /// firewall and Client settings.
        /// </summary>
        public void InitClientXmlSettings()
        {
          VersionInfo vInfo = new VersionInfo(_inst.ProductVersion);

          // The database, DICOM and document servers are all taken to be the one machine named
          // ServerName.
          _inst.DBSrvName = _inst.ServerName;
          _inst.DicomSrvName = _inst.ServerName;
          _inst.DocSrvName = _inst.ServerName;

          // For ProductName "X", major 5, minor 2 and ProductVersion "5.2.1", the title is "X 5.2
          // SP2 (5.2.1)".
          _inst.ProductTitle = _inst.ProductName + " " + vInfo.MajorVersion + "." + vInfo.MinorVersion + " SP2 (" + _inst.ProductVersion + ")";

          // With ServerName "SRV" and product ValvivexLight, the paths are "\\SRV\CGPACS\" and
          // "\\SRV\PraxisArchiv Setup\". The setup share name comes from GetArchiveName.
          _inst.CommonSharedFolder = @"\\" + _inst.ServerName + @"\CGPACS\";
          _inst.SetupSharedFolder = @"\\" + _inst.ServerName + @"\" + GetArchiveName() + @" Setup" + @"\";
          _inst.Valid = true;
          _inst.Save();

          // The firewall settings are changed only when they loaded as valid, and the placeholder
          // is replaced only in the first application entry.
          WindowsFirewall wif = WindowsFirewall.Load();
          if (wif.Valid)
          {
            string appName = (_inst.ProductID == (ushort)ProductID.Moviestar) ? "Moviestar" : "PraxisArchiv";
            wif.Apps[0].Name = wif.Apps[0].Name.Replace("##AppName##", appName);
            wif.Apps[0].Path = wif.Apps[0].Path.Replace("##AppName##", appName);
            wif.Save();
          }

          Client cf = Client.Load();

          // Only ValvivexAlting turns the collision dialog off, and other products keep the loaded
          // value.
          if (_inst.ProductID == (ushort)ProductID.ValvivexAlting)
          {
              cf.EnableMasterDataCollisionDlg = false;
          }

          if (_inst.ProductID == (ushort)ProductID.Moviestar)
		      {
              cf.UseIconFont = false;
		      }
          else
          {
              cf.UseIconFont = true;
          }

          cf.Save();
        }
        /// <summary>
        /// Unlike InitClientXmlSettings, the share paths here are local folders under InstallDir,
        /// since this runs on the server itself.
        /// </summary>
        public void InitServerXmlSettings(InstallationProperties props)
          {
            _inst.CommonSharedFolder = _inst.InstallDir + @"CGPACS\";
            _inst.SetupSharedFolder = _inst.InstallDir + @"Setup\";
            _inst.Valid = true;
            _inst.Save();

            DicomMasterServer dcmSrvFile = DicomMasterServer.Load();
            string dcmDir = _inst.InstallDir + @"Server\DcmSrv\MWLServer\Store";
            dcmSrvFile.DirToWatch = dcmDir;
            dcmSrvFile.Valid = true;
            dcmSrvFile.Save();

            // Unlike GetArchiveName, every product other than Moviestar maps to "PraxisArchiv"
            // here, which becomes the database file name.
            string archiveName = (_inst.ProductID == (ushort)ProductID.Moviestar) ? "Moviestar" : "PraxisArchiv";
            DBServer dbSrvFile = DBServer.Load();
            // DataDir must end with a separator: "D:\Data\" with Moviestar gives
            // "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=D:\Data\Moviestar.mdb".
            dbSrvFile.DBConnectionString = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=";
            dbSrvFile.DBConnectionString += props.DataDir + archiveName + ".mdb";
            dbSrvFile.Valid = true;
            dbSrvFile.DisablePendingJobs = _inst.ProductID != (ushort)ProductID.Moviestar;
            dbSrvFile.Save();

            DocServer docSrvFile = DocServer.Load();

            DataFolder folder = new DataFolder();
            folder.dirPath = props.DokuServDir;
            folder.dirType = (ushort)DataFolderType.RootDir;

            DataFolder folderClosed = new DataFolder();
            // Only Moviestar takes the closed folder from the properties, and other products use
            // "Closed\" under InstallDir.
            folderClosed.dirPath = (_inst.ProductID == (ushort)ProductID.Moviestar) ? props.ClosedDir : _inst.InstallDir + "Closed\\";
            folderClosed.dirType = (ushort)DataFolderType.ClosedDir;

            // Clearing first means that after a repeated run the loaded list still holds just the
            // root and closed folders, with no duplicates.
            docSrvFile.Folders.Clear();
            docSrvFile.Folders.Add(folder);
            docSrvFile.Folders.Add(folderClosed);

            docSrvFile.NextDiskID.Clear();

            // Products other than Moviestar keep the media type from the loaded file.
            if (_inst.ProductID == (ushort)ProductID.Moviestar)
            {
              //IF MOVIESTAR, use HD Storage
              docSrvFile.MediaType = (ushort)MediaType.HD;
            }

            docSrvFile.Valid = true;
            docSrvFile.Save();
          }
        #region CopyMethods
        /// <summary>
        /// Replaces the client help folder with the manual from the source. Only the copy is inside
        /// the try, so only a copy failure is logged and turned into false.
        /// </summary>
        public bool CopyManual()
          {
            bool ret = false;

            // --- Delete the directory
            DirectoryEx.Delete(_inst.InstallDir + @"Client\Help", true);

            // --- Copy the files
            try
            {
              DirectoryEx.Copy(_instProps.SourceDir + @"Support\Manual", _inst.InstallDir + @"Client\Help", true);
              ret = true;
            }
            catch (Exception ex)
            {
              WriteLog("Error in 'CopyManual'");
              WriteLog(ex);
            }

            return ret;
          }
        /// <summary>
        /// Rebuilds the setup share from the source directory. The result reflects only the msi
        /// copy, and the remaining copies log their own failures and go on.
        /// </summary>
        public virtual bool CopySetupFiles()
        {
            var sourceDir = new DirectoryInfo(_instProps.SourceDir);

            // Reports how much of the source has reached the setup share until the copying is done.
            bgw_fileSize.RunWorkerAsync();

            // Path.GetDirectoryName removes the trailing backslash, so "\\SRV\X Setup\" clears the
            // files at the top of the share. The bin and Support trees are then removed, since
            // they are copied again below.
            DirectoryEx.DeleteAllFiles(Path.GetDirectoryName(_inst.SetupSharedFolder));
            DirectoryEx.Delete(_inst.SetupSharedFolder + @"bin");
            DirectoryEx.Delete(_inst.SetupSharedFolder + "Support");

            // Up to five attempts (cnt 1 to 5), with a 12-second pause after each failed one.
            ushort cnt = 1;
            bool success = false;
            while (cnt < 6 && !success)
            {
                try
                {
                    FileInfo newMsi = null;
                    foreach (FileInfo fi in sourceDir.GetFiles("*.msi"))
                    {
                        newMsi = new FileInfo(_inst.SetupSharedFolder + fi.Name);
                        if (newMsi.Exists)
                        {
                            // An existing read-only target would make the overwriting CopyTo fail,
                            // so its flag is cleared first.
                            newMsi.IsReadOnly = false;
                        }

                        newMsi = fi.CopyTo(_inst.SetupSharedFolder + fi.Name, true);
                        newMsi.IsReadOnly = false;
                    }
                    // success reflects only the last msi copied. If the source holds no .msi file,
                    // newMsi stays null and reading Exists throws, which counts as a failed
                    // attempt.
                    success = newMsi.Exists;
                }
                catch (Exception ex)
                {
                    WriteLog("Error while copying msi package.");
                    WriteLog(ex);
                    Thread.Sleep(12000);
                }

                cnt++;
            }

            //Copy required files from source-dir
            CopyFileFromSourceDir("Fax_Server_Standalone.exe");
            CopyFileFromSourceDir("Setup.exe");
            CopyFileFromSourceDir("gdiplus.dll");
            CopyFileFromSourceDir("ArchiveSqlDlg.html");
            CopyFileFromSourceDir("ArchiveSqlDlg.css");
            CopyFileFromSourceDir("documents.ico");
            CopyFileFromSourceDir("praxisarchiv.ico");

            //Copy ProductInfo source-dir to setup-folder
            CopyFolderFromSourceDir("ProductInfo");

            //Copy Tools source-dir to setup-folder
            CopyFolderFromSourceDir(@"Tools");

            //Copy Web source-dir to setup-folder
            CopyFolderFromSourceDir(@"Web");

            if (_inst.ProductID == (ushort)ProductID.Moviestar)
            {
              //copy oracle files
              CopyFolderFromSourceDir("Oracle");
            }

            // An empty folder name means the top of the source directory, so the .pdf files there
            // are copied to the top of the share.
            CopyFilesByExtension("", "*.pdf");

            //Copy folder BIN and subfolders from source-dir to setup-folder
            CopyFolderFromSourceDir(@"bin\NET");
            CopyFolderFromSourceDir(@"bin\Redist");
            CopyFolderFromSourceDir(@"bin\Msi");
            CopyFolderFromSourceDir(@"bin\SetAcl");
            CopyFolderFromSourceDir(@"bin\SPTD");
            // After the bin subfolders, the files directly inside bin are copied as well.
            CopyFilesByExtension("bin", "*.*");

            //Copy Support Files
            CopyFolderFromSourceDir("Support");

            // This stops the polling loop at its next check, up to five seconds later, and
            // suppresses any progress reports still queued.
            bgw_fileSize.CancelAsync();

            return success;
        }

        /// <summary>
        /// Copies the backup tool's fixed file list and its three culture folders into Admin under
        /// InstallDir. Each file or folder that fails is logged and skipped.
        /// </summary>
        public void CopyVALVIVEXArchiveSQLBackupExe()
        {
            var exeFiles = new List<string>()
                {
                  {"VALVIVEXArchiveSQLBackup.exe"},
                  {"VALVIVEXArchiveSQLBackup.exe.config"},
                  {"VALVIVEXArchive_TracerClientNET.dll"},
                  {"ValvivexArchiveMsSqlLib.dll"},
                  {"Config.Settings.dll"},
                  {"CGPACS_DBSrv.dll"},
                  {"CGPACS_DocSrv.dll"},
                };
            var cultures = new List<string> { {"en"}, {"fr"}, {"it"} };

            var srcDir = Path.Combine(_instProps.SourceDir, @"Tools\VALVIVEX ARCHIVE SQL Backup");
            var destDir = Path.Combine(_inst.InstallDir, @"Admin\VALVIVEXArchiveSQLBackup");

            // CreateDirectory does nothing when the folder already exists.
            Directory.CreateDirectory(destDir);

            foreach (var file in exeFiles)
            {
                try
                {
                    var fileInfo = new FileInfo(Path.Combine(srcDir, file));
                    fileInfo.CopyTo(Path.Combine(destDir, file), true).IsReadOnly = false;
                }
                catch (Exception ex)
                {
                    WriteLog("Failed to copy file {0}.", file);
                    WriteLog(ex);
                }
            }

            foreach (var culture in cultures)
            {
                try
                {
                    var di = new DirectoryInfo(Path.Combine(srcDir, culture));

                    var fileSystem = new Computer().FileSystem;
                    // Files of an earlier installation are overwritten.
                    fileSystem.CopyDirectory(di.FullName, Path.Combine(destDir, culture), true);
                }
                catch(Exception ex)
                {
                    WriteLog("Failed to copy directory {0}.", culture);
                    WriteLog(ex);
                }
            }
        }

        /// <summary>
        /// SourceDir and SetupSharedFolder are joined by concatenation, so both must end with a
        /// separator. The copy overwrites and clears the read-only flag.
        /// </summary>
        private void CopyFileFromSourceDir(string fileName)
        {
          try
          {
            FileInfo fi = new FileInfo(_instProps.SourceDir + fileName);
            fi.CopyTo(_inst.SetupSharedFolder + fileName, true).IsReadOnly = false;
          }
          catch (Exception ex)
          {
            WriteLog("Failed to copy file {0}.", fileName);
            WriteLog(ex);
          }
        }
        private void CopyFolderFromSourceDir(string folderName)
          {
            try
            {
              DirectoryEx.Copy(_instProps.SourceDir + folderName, _inst.SetupSharedFolder + folderName, true);
            }
            catch (Exception ex)
            {
              WriteLog("Failed to copy folder {0}.", folderName);
              WriteLog(ex);
            }
          }
        /// <summary>
        /// Copies the matching files into the same relative folder on the share. The first failure
        /// ends the loop, and sourceFile then names the file that failed, or stays empty when
        /// listing the files failed.
        /// </summary>
        private void CopyFilesByExtension(string folderName, string searchPattern)
          {
            DirectoryInfo directory = new DirectoryInfo(_instProps.SourceDir + folderName);
            string sourceFile = "";

            try
            {
              FileInfo[] files = directory.GetFiles(searchPattern);
              foreach (FileInfo fi in files)
              {
                sourceFile = fi.FullName;
                fi.CopyTo(_inst.SetupSharedFolder + folderName + @"\" + fi.Name, true).IsReadOnly = false;
              }
            }
            catch (Exception ex)
            {
              WriteLog("Failed to copy file: " + sourceFile);
              WriteLog(ex);
            }
          }
        #endregion

        private bool ValidateSetupFiles()
          {
            return true;
          }
        /// <summary>
        /// Records the installed version and the install date, in the current culture's short date
        /// format, under [Product] in version.nfo on the setup share.
        /// </summary>
        public void CreateFileVersionNfo()
          {
            //--> WRITE .nfo FILE TO INFO SETUP FOLDER ON WHICH PRODUCT AND VERSION IS INSTALLED
            IniEdit iniFile = new IniEdit(_inst.SetupSharedFolder + @"version.nfo");
            iniFile.Section = "Product";
            iniFile.WriteKey("version", _inst.ProductVersion);
            iniFile.WriteKey("installed", DateTime.Now.ToShortDateString());
          }
        /// <summary>
        /// Gives every subdirectory of dirPath the access rules of dirPath itself.
        /// </summary>
        public static void AdjustDirectoryAccessRights(string dirPath)
          {
            // --- Get a DirectoryInfo object and start the recursive call ---
            DirectoryInfo dirInfo = new DirectoryInfo(dirPath);
            AdjustDirectoryAccessRights(dirInfo);
          }
        /// <summary>
        /// The parent's explicit and inherited rules are read once and then added as rules to each
        /// descendant directory at any depth. The parent and all files are left unchanged, and any
        /// failure propagates.
        /// </summary>
        public static void AdjustDirectoryAccessRights(DirectoryInfo diParent)
          {
            // --- Get the directory's current ACL ---
            DirectorySecurity dirACL = diParent.GetAccessControl(AccessControlSections.All);

            // --- Get the access rules of the directory ---
            AuthorizationRuleCollection authColl = dirACL.GetAccessRules(true, true, typeof(System.Security.Principal.NTAccount));

            // --- Get a list of sub-directories ---
            DirectoryInfo[] dirList = diParent.GetDirectories("*", SearchOption.AllDirectories);

            // --- enumerate the list, changing the DACL ---
            foreach (DirectoryInfo subdir in dirList)
            {
              // --- Get the directory's current ACL ---
              DirectorySecurity subDirACL = subdir.GetAccessControl(AccessControlSections.All);

              // --- Add the FileSystemAccessRule to the security settings ---
              foreach (FileSystemAccessRule rule in authColl)
              {
                subDirACL.AddAccessRule(rule);
              }

              // --- Set the updated DACL back to the directory ---
              subdir.SetAccessControl(subDirACL);
            }
          }
        /// <summary>
        /// Depends on the static installation settings being set. For ValvivexStandard with
        /// language "de" it returns "&lt;CommonPrograms&gt;\VALVIVEX\PraxisArchiv\", and any
        /// non-empty result ends with a backslash.
        /// </summary>
        public static string PathToStartMenu()
          {
            StringBuilder sb = new StringBuilder();
            sb.Append(Environment.GetFolderPath(Environment.SpecialFolder.CommonPrograms));
            // If the common programs folder cannot be resolved, the result is an empty string with
            // no product part.
            if (sb.Length > 0)
            {
              if( _inst.ProductID == (ushort)ProductID.ValvivexStandard 
                  || _inst.ProductID == (ushort)ProductID.ValvivexLight )
              {
                sb.Append("\\VALVIVEX");
                if (_inst.ProductLanguage != "de")
                {
                  sb.Append("\\Documents\\");
                }
                else
                {
                  sb.Append("\\PraxisArchiv\\");
                }
              }
              else if( _inst.ProductID == (ushort)ProductID.ValvivexAlting)
              {
                sb.Append("\\VALVIVEX\\Documents\\");
              }
              else
              {
                sb.Append("\\" + _inst.ProductName + "\\");
              }
            }

            return sb.ToString();
          }

        /// <summary>
        /// The source size is taken once, and every five seconds the share size is compared to it.
        /// Both are rounded to whole megabytes: 300 MB in the source and 120 MB copied report 40.
        /// </summary>
        private void bgw_fileSize_DoWork(object sender, DoWorkEventArgs e)
        {
            var fileSize = GetWSHFolderSize(InstallationProps.SourceDir);

            fileSize = Math.Round(fileSize / 1024 / 1024);

            while( !bgw_fileSize.CancellationPending )
            {
                decimal rightFileSize = GetWSHFolderSize(InstallationSettings.SetupSharedFolder);
                rightFileSize = Math.Round(rightFileSize / 1024 / 1024);

                // The percentage travels as UserState, and the progress value itself is always 1.
                bgw_fileSize.ReportProgress(1, Math.Ceiling(((rightFileSize / fileSize) * 100)));

                Thread.Sleep(5000);
            }
        }

        /// <summary>
        /// The Scripting FileSystemObject Size of a folder counts all of its files and subfolders
        /// in bytes. The COM object is released right after each call.
        /// </summary>
        private decimal GetWSHFolderSize(string folderPath)
        {
           IWshRuntimeLibrary.FileSystemObject fileSystem = new IWshRuntimeLibrary.FileSystemObject();
           decimal folderSize = (decimal)fileSystem.GetFolder(folderPath).Size;
           Marshal.FinalReleaseComObject(fileSystem);
           return folderSize;
        }

        private void bgw_fileSize_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // A report that arrives after the copying is done comes too late to show, possibly
            // after the form's worker has ended, when the form can no longer take it.
            if (bgw_fileSize.CancellationPending) return;
            // The percentage is put into the resource text for the main form's progress label.
            _mainForm.UpdateProgressLabel(String.Format(Resources.COPY_SETUP_FILES, e.UserState));
        }
        private void bgw_fileSize_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        /// <summary>
        /// Creates a Start-menu shortcut, in the "MS Office" subfolder, to the Office-embedding
        /// registry file in the setup's Support\Registry folder. An existing shortcut is deleted
        /// first, and any error is logged instead of thrown.
        /// </summary>
        public void CreateLinkToOfficeEmbeddedReg()
            {
              try
                {
                  string srcPath = ArchiveFolder.Setup + @"Support\Registry\";
                  string dstPath = ArchiveInstallation.PathToStartMenu() + @"MS Office\";
                  dstPath += Resources.REGISTRY_OFFICE_EMBEDDED_LINK_LABEL;
                  if (File.Exists(dstPath))
                  {
                    File.Delete(dstPath);
                  }
                  using (ShellLink sl = new ShellLink())
                  {
                    sl.Target = srcPath + Resources.REGISTRY_OFFICE_EMBEDDED_FILE;
                    sl.WorkingDirectory = srcPath;
                    sl.Description = Resources.REGISTRY_OFFICE_EMBEDDED_LINK_DESC;
                    sl.DisplayMode = ShellLink.LinkDisplayMode.edmNormal;
                    sl.Save(dstPath);
                  }
                }
              catch (Exception ex)
                {
                  WriteLog("Error in 'CreateLinkToOfficeEmbeddedReg'.");
                  WriteLog(ex);
                }
            }

        /// <summary>
        /// Same pattern as CreateLinkToOfficeEmbeddedReg, with the link to the manual placed
        /// directly in the product's Start-menu folder.
        /// </summary>
        public void CreateLinkToManual()
        {
            try
            {
                string srcPath = ArchiveFolder.Setup + @"Support\Manual\";
                string dstPath = ArchiveInstallation.PathToStartMenu();
                dstPath += Resources.MANUAL_LINK_LABEL;
                if (File.Exists(dstPath))
                {
                    File.Delete(dstPath);
                }
                using (ShellLink sl = new ShellLink())
                {
                    sl.Target = srcPath + Resources.MANUAL_FILE;
                    sl.WorkingDirectory = srcPath;
                    sl.Description = Resources.MANUAL_LINK_DESC;
                    sl.DisplayMode = ShellLink.LinkDisplayMode.edmNormal;
                    sl.Save(dstPath);
                }
            }
            catch (Exception ex)
            {
                WriteLog("Error in 'CreateLinkToOfficeEmbeddedReg'.");
                WriteLog(ex);
            }
        }

        /// <summary>
        /// Creates an Windows-Shared-Folder with DACL-support.
        /// </summary>
        /// <param name="path">Path to directory.</param>
        /// <param name="shareName">Name of shared-folder.</param>
        /// <param name="shareDescription">Description of shared-folder.</param>
        /// <returns>Result</returns>
        public bool CreateSharedFolder(string path, string shareName, string shareDescription)
        {
            bool retVal = false;
            // The share allows up to 250 users at once.
            int maxUsers = 250;
            SharedFolder objShare = new SharedFolder();

            try
            {
                //Removes a backslash if last char is one.
                if (path[path.Length - 1] == '\\')
                {
                    // "C:\Data\Share\" becomes "C:\Data\Share". An empty path throws here and is
                    // logged, and the method returns false.
                    path = Path.GetDirectoryName(path);
                }

                objShare.FolderPath = path;
                objShare.ShareName = shareName;
                objShare.ShareDescription = shareDescription;
                objShare.MaxAllowed = maxUsers;

                // create a shared folder supporting DACL's
                objShare.Create();
                
                retVal = true;
            }
            catch (Exception e)
            {
                WriteLog("Error in 'CreateSharedFolder'");
                WriteLog("Params: {0}, {1}, {2}", path, shareName, shareDescription);
                WriteLog(e);
            }

            return retVal;
        }

        public bool ConfigureServices()
        {
            // The service is set through ConfigService, and the result is passed through
            // unchanged.
            return ConfigService.ChangeServiceStartOption("VALVIVEX ARCHIVE ML Creator", true, true);
        }

        /// <summary>
        /// Names the archive for the setup share. Only ValvivexLight and Moviestar differ from
        /// "VALVIVEX Documents", which unlisted products also get.
        /// </summary>
        public string GetArchiveName()
        {
            string retVal = "VALVIVEX Documents";
            switch( (ProductID)_inst.ProductID )
            {
                case ProductID.ValvivexLight:
                    retVal = "PraxisArchiv";
                    break;
                case ProductID.Moviestar:
                    retVal = "Moviestar";
                    break;
                case ProductID.ValvivexAlting:
                    retVal = "VALVIVEX Documents";
                    break;
                case ProductID.ValvivexStandard:
                    retVal = "VALVIVEX Documents";
                    break;
                default:
                    break;
            }
            return retVal;
        }
    }
    }
