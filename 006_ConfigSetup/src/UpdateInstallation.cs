using Config.Settings;
using System;
using System.IO;
using System.Diagnostics;
using Config.WinAPIHelper;


namespace Config.Setup
{
    /// <summary>
    /// Implements UpdateInstallation. As a derived of the ArchiveInstallation class,
    /// it inherites the necessary function and overrides some functions
    /// so that behavior corresponds to a update.
    /// </summary>
    class UpdateInstallation : ArchiveInstallation
    {
		/// <summary>
		/// Gets a value indicating whether this instance is server.
		/// </summary>
		protected bool _isServer = false;

        /// <summary>
        /// Constructor. Initializes the update from the main form.
        /// </summary>
        public UpdateInstallation(bool isServer, FormMain fm)
            : base(fm)
        {
            WriteLog("Update running...");
			WriteLog("Server installation - " + isServer.ToString());
			_isServer = isServer;
        }

        /// <summary>
        /// Applies additional settings
        /// 1. sets product title
        /// 2. sets the setup folder on a server
        /// 3. commits changes to config files
        /// </summary>
        public void ModifySettings()
        {
            Version v = new Version(_inst.ProductVersion);
            _inst.ProductTitle = _inst.ProductName + " " + v.Major + "." + v.Minor + " SP2 (" + _inst.ProductVersion + ")";
			
			if (_isServer)
			{
				// InstallDir must end with a separator for this path to be valid.
				_inst.SetupSharedFolder = _inst.InstallDir + @"Setup\";
			}

			_inst.Valid = true;
			_inst.Save();

			// ConvertSettings edits the files on disk directly; the Load and Save calls below run
			// after it.
			ConvertSettings.ValidateToUpdate();

			if (_isServer)
			{
				 ConvertSettings.AdjustDocumentServerSettings();
				 Config.Settings.DocServer obDocServerSettings = Config.Settings.DocServer.Load();
				 obDocServerSettings.ChecksumEnabled = false;
				 obDocServerSettings.Save();
				 Config.Settings.DBServer obDBServerSettings = Config.Settings.DBServer.Load();
				 // Pending jobs stay enabled only for Moviestar.
				 obDBServerSettings.DisablePendingJobs = _inst.ProductID != (ushort)ProductID.Moviestar;
				 obDBServerSettings.Save();
			}

			// Modify Client Settings
			Config.Settings.Client clientsettings = Config.Settings.Client.Load();
			// Client, viewer, scanner and inbox settings are only loaded and saved again; no value
			// is changed here.
			clientsettings.Save();

			// Modify DicomMasterServer Settings
			Config.Settings.DicomMasterServer dicommasterserversettings = Config.Settings.DicomMasterServer.Load();

			// PatIDAndPGI is cleared only when IsUpdate is 2.
			if (_instProps.IsUpdate == 2)
				 dicommasterserversettings.PatIDAndPGI = false;

			dicommasterserversettings.Save();

			Config.Settings.DicomViewer dicomviewersettings = Config.Settings.DicomViewer.Load();
			dicomviewersettings.Save();

			Config.Settings.DSScanner settingsscanner = Config.Settings.DSScanner.Load();
			settingsscanner.Save();

			Config.Settings.MedicalDisk medicaldisksettings = Config.Settings.MedicalDisk.Load();
			// Appends to the existing parameters, once over all updates.
			if (!medicaldisksettings.BurnJobParameters.Contains(", ArchiveMode_1=YES"))
				medicaldisksettings.BurnJobParameters += ", ArchiveMode_1=YES";
			medicaldisksettings.Save();

			Config.Settings.InBoxOptimizer inboxsettings = Config.Settings.InBoxOptimizer.Load();
			inboxsettings.Save();

			 WriteLog("Settings modified.");
        }

        /// <summary>
        /// Cleans up the sources before begin with copy operation
        /// </summary>
        /// <returns></returns>
        public override bool CopySetupFiles()
        {
            WriteLog("Clean up the setup folder ...");
            // The folder is cleaned before the base class copies, so old installers are gone
            // first. Path.GetDirectoryName drops the trailing separator, e.g. C:\X\Setup\ gives
            // C:\X\Setup.
            DirectoryEx.DeleteFiles(Path.GetDirectoryName(_inst.SetupSharedFolder), "*.msi");
            DirectoryEx.DeleteFiles(Path.GetDirectoryName(_inst.SetupSharedFolder), "*.exe");
            DirectoryEx.DeleteFiles(Path.GetDirectoryName(_inst.SetupSharedFolder), "*.ini");

			DirectoryEx.Delete( _inst.SetupSharedFolder + @"bin" );
			DirectoryEx.Delete( _inst.SetupSharedFolder + @"Support" );
			DirectoryEx.Delete( _inst.SetupSharedFolder + @"Web" );
            return base.CopySetupFiles();
        }

        /// <summary>
        /// Creates a compressed backup of the database
        /// </summary>
        /// <returns></returns>
        public bool BackupDatabase()
        {
            bool success = false;
            try
            {
                // Runs DBCompact.exe with /a and waits with no time limit. Success means the
                // process started and ended, whatever its exit code.
                Process p = new Process();
                ProcessStartInfo ps = new ProcessStartInfo();
                ps.Arguments = "/a";
                ps.FileName = _inst.InstallDir + @"Admin\DBCompact.exe";

                p.StartInfo = ps;
                p.Start();
                p.WaitForExit();
                p.Dispose();
                success = true;
            }
            catch (Exception ex)
            {
                WriteLog(ex);
            }
            return success;
        }

    }
}
