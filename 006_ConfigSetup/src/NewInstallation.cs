using Config.Settings;
using System.IO;
using System.Threading;
using System;
using System.Runtime.InteropServices;

namespace Config.Setup
{
    /// <summary>
    /// Implements NewInstallation. As a derived of the ArchiveInstallation class,
    /// it inherites the necessary function and overrides some functions
    /// so that behavior corresponds to a new installation.
    /// </summary>
    class NewInstallation : ArchiveInstallation
    {
        // -- Construction --

        /// <summary>
        /// Constructor. Initializes the new installation from the main form.
        /// </summary>
        public NewInstallation(FormMain fm )
            : base( fm )
        {
            WriteLog( "New installation running..." );
        }

        // -- Methods --

        /// <summary>
        /// Copies the MS Word templates.
        /// This method iterates the MS WORD template and creates folders.
        /// Then we copy the actual templates.
        /// </summary>
        /// <returns></returns>
        public bool CopyMSWordTemplates()
        {
            return CopyTemplates("MS Word Templates");
        }


		/// <summary>
		/// Copies the print templates.
		/// </summary>
		/// <returns></returns>
		public bool CopyPrintTemplates()
		 {
			 return CopyTemplates("Print");
		 }

        /// <summary>
        /// Copies the templates.
        /// </summary>
        /// <param name="templateFolderName">Name of the template folder.</param>
        /// <returns></returns>
        public bool CopyTemplates(string templateFolderName)
        {
            // Returns false if the source folder cannot be read or any single file fails; the
            // failures are logged.
            bool success = true;

            try
            {
                // The source is the subfolder named by the UI language's two-letter code, e.g.
                // SourceDir + bin\Print\de for German. If it is missing, this throws and no target
                // folder is created.
                string[] dicts = Directory.GetFiles(_instProps.SourceDir + @"bin\" + templateFolderName + @"\" 
													+ Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName);
                

                // Each file goes to both the 1 and Default folders, overwriting existing copies
                // and clearing the read-only flag.
                Directory.CreateDirectory(_inst.CommonSharedFolder + templateFolderName + @"\1");
                Directory.CreateDirectory(_inst.CommonSharedFolder + templateFolderName + @"\Default");

                foreach (string dict in dicts)
                {
                    // A failed file is logged and the remaining files are still copied.
                    try
                    {
                        FileInfo file = new FileInfo(dict);
                        file.CopyTo(_inst.CommonSharedFolder + templateFolderName + @"\1\" + file.Name, true).IsReadOnly = false;
                        file.CopyTo(_inst.CommonSharedFolder + templateFolderName + @"\Default\" + file.Name, true).IsReadOnly = false;
                    }
                    catch (Exception ex)
                    {
                        WriteLog( ex );
                        success = false;
                    }
                }
            }
            catch (Exception ex)
            {
                WriteLog( ex );
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Copies the demo data.
        /// </summary>
        /// <param name="rootDataDir">The root data dir.</param>
        /// <param name="isDefaultDb">if set to <c>true</c> [is default db].</param>
        /// <returns></returns>
        public bool CopyDemoData( string rootDataDir, bool isDefaultDb )
        {
            bool success = true;

            try
            {
                // rootDataDir must end with a separator, since folder names are appended directly.
                string demoDataDir = _instProps.SourceDir + @"bin\Demo Data\";


                // The default database gets two demo records, in 0001 and 0002, and the other gets
                // three, in 0001 to 0003. Each record is stored as 00000001.wd2.
                Directory.CreateDirectory( rootDataDir + @"0001" );
                Directory.CreateDirectory( rootDataDir + @"0002" );
                if ( isDefaultDb )
                {
                    FileInfo fileSrc = new FileInfo( demoDataDir + @"human1.tpl" );
                    // CopyTo without overwrite throws if the target exists. The method then
                    // returns false without logging, and files already copied stay.
                    fileSrc.CopyTo( rootDataDir + @"0001\00000001.wd2" ).IsReadOnly = false;

                    fileSrc = new FileInfo( demoDataDir + @"human2.tpl" );
                    fileSrc.CopyTo( rootDataDir + @"0002\00000001.wd2" ).IsReadOnly = false;
                }
                else
                {
                    Directory.CreateDirectory( rootDataDir + @"0003" );

                    FileInfo fileSrc = new FileInfo( demoDataDir + @"zahn1.tpl" );
                    fileSrc.CopyTo( rootDataDir + @"0001\00000001.wd2" ).IsReadOnly = false;

                    fileSrc = new FileInfo( demoDataDir + @"zahn2.tpl" );
                    fileSrc.CopyTo( rootDataDir + @"0002\00000001.wd2" ).IsReadOnly = false;

                    fileSrc = new FileInfo( demoDataDir + @"zahn3.tpl" );
                    fileSrc.CopyTo( rootDataDir + @"0003\00000001.wd2" ).IsReadOnly = false;
                }
            }
            catch (Exception)
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Sets the new archive id.
        /// </summary>
        public void SetNewArchiveId()
        {
            // Nothing changes unless ChangeArchive is set and the dialog returns a nonzero id.
            if ( !_instProps.ChangeArchive )
                return;

            uint id = ChangeArchiveId.ShowForm();
            if (id == 0)
                return;

            CGPACS_DBSrv.IDBServer obServer = null;
            uint uiClientID = 0;
            // For id 5 this sets ArchiveID=5 and ExternArchiveID=5 for archive group 1, and moves
            // categories of archive 1 to 5. Because id is a uint, only digits enter the SQL.
            string strSQLCmd1 = string.Format("UPDATE Archives SET ArchiveID={0}, ExternArchiveID={0} WHERE ArchiveGroupID=1", id);
            string strSQLCmd2 = string.Format("UPDATE Categories SET ArchiveID={0} WHERE ArchiveID=1", id);

            try
            {
                obServer = new CGPACS_DBSrv.CDBServerClass ();
                // Login fills uiClientID, which stays 0 if login throws, so finally logs out only
                // a session that was opened.
                obServer.AdmLogin( "ADMIN_USER", "ADMIN_PASSWORD", ref uiClientID );
                obServer.ExecuteSQLCommand( uiClientID, strSQLCmd1 );
                obServer.ExecuteSQLCommand( uiClientID, strSQLCmd2 );
            }
            catch ( COMException ex )
            {
                WriteLog( "Unexpected Error in 'ChangeArchiveId'." );
                WriteLog( ex );
            }
            finally
            {
                if (obServer != null && uiClientID != 0) obServer.Logout(uiClientID);
                obServer = null;
            }
        }
    }
}
