/*
 * Lets a user set up this computer as a fax server. A modal form loads the saved fax settings and
 * this machine's registration from a remote COM database server, and its toolbar installs or
 * removes the server. Installing registers the fax executable as a Windows service, may switch its
 * logon account, sets COM access rights and records the machine in the database, then saves the
 * settings and writes the autostart and TIFF print-to registry entries. Removing deletes the
 * database entry, resets the settings, removes the autostart entry and unregisters the service.
 * The computer-name label holds the shared state: it decides whether install asks first and
 * whether removal may proceed. RegisterServiceForUpdate runs the service and autostart steps
 * without showing the form.
 */
#region

using System;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Archive.General.UIHelper;
using CGPACS_DBSrv;
using Config.Settings;
using Config.WinAPIHelper;
using Microsoft.Win32;
using DriveType = System.IO.DriveType;

#endregion

namespace Config.FaxSettings
{
    public class FaxSettingsView : Form
    {
        /// <summary>
        /// COM database server object. It stays null when ConnectToDatabaseServer fails, and Load
        /// checks it before reading the server list.
        /// </summary>
        private CDBServer _iDbSrv;
        /// <summary>
        /// The same COM object seen through its configuration interface. The server list, the
        /// install record and the removal all go through it.
        /// </summary>
        private IArchiveSystemConfig _iArchivSystemConfig;
        /// <summary>
        /// Set only by RegisterServiceForUpdate. It makes RegisterFaxDispatcher write the autostart
        /// entry even when WF is checked.
        /// </summary>
        private bool _isUpdate = false;

        private RegEdit reg;

        /// <summary>
        /// Loaded by LoadSettings and written back by SaveSettings, so SaveSettings needs
        /// LoadSettings to have run first.
        /// </summary>
        private FaxManager faxSettings;
        /// <summary>
        /// Installation data: product ID, install folder, version and the host of the database
        /// server. It is loaded in Load or in RegisterServiceForUpdate, and PathToFaxServerFolder
        /// and ConnectToDatabaseServer read it.
        /// </summary>
        private Installation _inst;

        private RadioButton radioButtonWF;
        private RadioButton radioButtonFF1;
        private RadioButton radioButtonFF6;
        private TextBox textPath;
        private CheckBox checkBoxJournal;
        private Button buttonBrowse;
        private ToolStrip tsMenu;
        private ToolStripButton tsButtonInstall;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton tsButtonClose;
        private Label labelFolder;
        private Label labelTitleFaxServer;
        private Label labelComputerName;
        private ToolStripButton tsButtonRemove;
        private ToolStripSeparator toolStripSeparator2;
        private CheckBox checkBoxLAN;
        private TextBox textBoxUserName;
        private Label labelUserName;
        private Label labelPasswordA;
        private TextBox textBoxPasswordA;
        private TextBox textBoxPasswordB;
        private Label labelPasswordB;

        /// <summary>
        /// Native routine that takes the AppID read in WritePermission as an ANSI string. Its bool
        /// result is not checked there.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("Permission.dll", EntryPoint = "SetAccessRightsAtOnce", CharSet = System.Runtime.InteropServices.CharSet.Ansi)]
        private static extern bool SetAccessRightsAtOnce(string appID);

        /// <summary>
        /// Win32 call that maps a local drive name such as "Z:" to the remote name it is connected
        /// to. It returns 0 on success, and length gives the buffer size in characters.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("mpr.dll", EntryPoint = "WNetGetConnection", CharSet = System.Runtime.InteropServices.CharSet.Auto, SetLastError = true)]
        public static extern int WNetGetConnection([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPTStr)] string localName, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.LPTStr)] StringBuilder remoteName, ref int length);

        private System.ComponentModel.IContainer components = null;

        public FaxSettingsView()
        {
            // Only builds the controls. Data is loaded in SetupFaxServer_Load once the form is
            // shown.
            InitializeComponent();
        }

        /// <summary>
        /// Opens the configuration dialog as modal dialog.
        /// </summary>
        public void ShowAsEmbedded()
        {
            // Blocks until the form closes. The Load handler runs as the dialog appears.
            ShowDialog();
        }

        /// <summary>
        /// If the form window is loaded, it connects to the database server, shows the fax server registered for this computer
        /// and loads the fax settings.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SetupFaxServer_Load(object sender, EventArgs e)
        {
            // A COM failure while reading the server list shows a message and closes the dialog. A
            // failed connection shows the same message, and the dialog stays open without the
            // server list. Any other exception only shows its message.
            try
            {
                reg = new RegEdit();
                _inst = Installation.Load();
                if (!ConnectToDatabaseServer())
                {
                    MessageBox.Show(UserMessages.NO_CONNECTION_TO_DB_SRV, Text);
                }
                // FF6 is the default choice, and LoadSettings may replace it. Setting Checked
                // fires radioButtonFF6_CheckedChanged, which enables the path controls.
                radioButtonFF6.Checked = true;
                if (_inst.ProductID == 1)
                {
                    radioButtonFF1.Visible = false;
                    radioButtonFF1.Enabled = false;
                }
                // The label starts empty and is filled only when the database lists this machine.
                // FaxServerExists, IsSameMachine and the Remove button all depend on it.
                labelComputerName.Text = "";
                tsButtonRemove.Enabled = false;
                // Asks for the names stored under argument 2, and only when connected. Without a
                // connection the list is null and the search is skipped.
                object computerNames = _iDbSrv == null ? null : _iArchivSystemConfig.ServerName(2);
                if (computerNames != null)
                {
                    foreach (var computerName in (string[])computerNames)
                    {
                        // Case-insensitive match, so "FAXPC" in the database matches a machine
                        // named "faxpc".
                        if (String.Compare(computerName, Environment.MachineName, true) == 0)
                        {
                            labelComputerName.Text = computerName;
                            tsButtonRemove.Enabled = true;
                            break;
                        }
                    }
                }
            }
            catch (System.Runtime.InteropServices.COMException cex)
            {
                MessageBoxHR.ShowForm(UserMessages.NO_CONNECTION_TO_DB_SRV, Text, cex);
                Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Text);
            }
            // These steps also run after either catch, even after Close in the COM case.
            if (_inst.ProductID == 3)
            {
                labelComputerName.Visible = false;
                labelTitleFaxServer.Visible = false;
            }
            // DisableFritzFax must follow LoadSettings. Checking a radio button in LoadSettings
            // fires its handler, which re-enables the path controls that DisableFritzFax turns
            // off.
            LoadSettings();
            DisableFritzFax();
        }

        private void LoadSettings()
        {
            faxSettings = FaxManager.Load();
            // An invalid settings set is saved back at once, before the controls are filled from
            // it, and then counts as loaded, so that SaveSettings may overwrite the new file.
            if (!faxSettings.Valid)
            {
                faxSettings.Save();
                faxSettings.Valid = true;
            }
            // Type 2 selects FF1, 3 selects FF6 and 4 selects WF, the same mapping SaveSettings
            // writes back. Any other value keeps the FF6 default from Load and leaves the path box
            // unchanged.
            switch (faxSettings.FaxSrvType)
            {
                case 2:
                    radioButtonFF1.Checked = true;
                    textPath.Text = faxSettings.FritzFaxPath;
                    break;

                case 3:
                    radioButtonFF6.Checked = true;
                    textPath.Text = faxSettings.FritzFaxPath;
                    break;

                case 4:
                    radioButtonWF.Checked = true;
                    textPath.Text = "";
                    break;
            }
            // A stored UNC root means the path was saved with the LAN option. This step only
            // checks the box and never clears it.
            if (faxSettings.FritzFaxUNCRootPath.Length > 0)
            {
                checkBoxLAN.Checked = true;
            }
            if (faxSettings.ReorganizeFritzJournal)
            {
                checkBoxJournal.Checked = true;
            }
            // Check Windows login user of service
            if (IsServiceInstalled("CG PACS Fax Server"))
            {
                string loginName;
                // Shows the current service account only when ServiceRunningWith returns true. The
                // password boxes stay empty.
                if (ConfigService.ServiceRunningWith("CG PACS Fax Server", out loginName))
                {
                    textBoxUserName.Text = loginName;
                }
            }
        }

        private bool ConnectToDatabaseServer()
        {
            bool result = true;
            try
            {
                // Resolves the COM class by its CLSID on the host named in the installation data,
                // so the object is created on that machine through DCOM.
                Type t = Type.GetTypeFromCLSID(new Guid("E4E3305A-74EF-4BBE-9EFA-B2051AD68A43"), _inst.ServerName);
                _iDbSrv = (CDBServer)Activator.CreateInstance(t, false);
                _iArchivSystemConfig = _iDbSrv as IArchiveSystemConfig;
                if (_iArchivSystemConfig == null)
                    throw new System.Runtime.InteropServices.InvalidComObjectException("Invalid IArchiveSystemConfig interface!");

                // Passes a fixed ID right after creation. An exception here also ends in the catch
                // and counts as no connection.
                _iArchivSystemConfig.PassId(29121969);
            }
            catch (Exception)
            {
                // Only _iDbSrv is reset here, and that field is what Load tests before reading the
                // server list.
                _iDbSrv = null;
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Disables radio buttons and some other options for fritz software in case of not German Language.
        /// </summary>
        private void DisableFritzFax()
        {
            // Under any UI culture other than the two listed LCIDs, the path, browse and journal
            // controls are disabled and both FF buttons are hidden. WF stays the only visible
            // choice.
            if (Thread.CurrentThread.CurrentUICulture.LCID != 1031 && Thread.CurrentThread.CurrentUICulture.LCID != 3079)
            {
                checkBoxJournal.Enabled = false;
                labelFolder.Enabled = false;
                textPath.Enabled = false;
                buttonBrowse.Enabled = false;
                radioButtonFF6.Visible = false;
                radioButtonFF6.Enabled = false;
                radioButtonFF1.Visible = false;
                radioButtonFF1.Enabled = false;
            }
        }

        private void SaveSettings()
        {
            // If no radio button is checked, FaxSrvType keeps the value loaded from the file.
            if (radioButtonFF6.Checked)
            {
                faxSettings.FaxSrvType = 3;
            }
            else if (radioButtonWF.Checked)
            {
                faxSettings.FaxSrvType = 4;
            }
            else if (radioButtonFF1.Checked)
            {
                faxSettings.FaxSrvType = 2;
            }
            // The path is kept only while its box is enabled. WF and DisableFritzFax both disable
            // it, so in those cases both stored paths are cleared.
            if (textPath.Text.Length > 0 && textPath.Enabled)
            {
                faxSettings.FritzFaxPath = textPath.Text;
                if (checkBoxLAN.Checked)
                {
                    string uncPath;
                    // If the conversion fails, the previous UNC root stays in the settings. For
                    // example, "Z:\Fax" on a drive mapped to "\\srv\share" stores "\\srv\share",
                    // while a local "C:\Fax" fails and leaves the root unchanged.
                    if (UNCPath(textPath.Text, out uncPath) == 0)
                    {
                        faxSettings.FritzFaxUNCRootPath = uncPath;
                    }
                }
                else
                {
                    faxSettings.FritzFaxUNCRootPath = "";
                }
            }
            else
            {
                faxSettings.FritzFaxPath = "";
                faxSettings.FritzFaxUNCRootPath = "";
            }
            // A box that is checked but disabled, as under WF, still saves false.
            if (checkBoxJournal.Checked && checkBoxJournal.Enabled)
            {
                faxSettings.ReorganizeFritzJournal = true;
            }
            else
            {
                faxSettings.ReorganizeFritzJournal = false;
            }
            // The settings are written first. RegisterFaxDispatcher then decides from the same
            // radio buttons whether to write the autostart entry.
            faxSettings.Save();
            RegisterFaxDispatcher();
        }

        private void RegisterFaxDispatcher()
        {
            // Writes the autostart entry for every choice except WF, and for every choice during
            // an update. Under WF outside an update, an existing entry is left as it is.
            if (!radioButtonWF.Checked || _isUpdate)
            {
                RegistryKey rKeyLocalMachine;
                RegistryKey rKeyFaxDispatcher = null;
                rKeyLocalMachine = Registry.LocalMachine;
                try
                {
                    // The key is opened for writing. A missing key or missing rights throws, and
                    // the empty catch drops the error, so no entry is written and nothing is
                    // reported.
                    rKeyFaxDispatcher = rKeyLocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
                    // Under this Run key, Windows starts FaxDispatcher.exe from the server folder
                    // at each user logon.
                    rKeyFaxDispatcher.SetValue("FaxDispatcher", PathToFaxServerFolder() + "\\FaxDispatcher.exe");
                }
                catch (Exception)
                {
                    
                }
                finally
                {
                    if (rKeyFaxDispatcher != null)
                    {
                        rKeyFaxDispatcher.Close();
                    }
                    if (rKeyLocalMachine != null)
                    {
                        rKeyLocalMachine.Close();
                    }
                }
                
            }
        }

        private void ShowMessage(string message, MessageBoxIcon icon)
        {
            MessageBox.Show(message, Text, MessageBoxButtons.OK, icon);
        }

        private void BrowseForFolder()
        {
            FolderBrowserDialog folderDlg = new FolderBrowserDialog();
            folderDlg.Description = UserMessages.BROWSE_FOLDER_FOR_DB;
            folderDlg.ShowNewFolderButton = false;

            // The path changes only on OK, and Cancel keeps the old text.
            if (folderDlg.ShowDialog() == DialogResult.OK)
            {
                textPath.Text = folderDlg.SelectedPath;
            }
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            BrowseForFolder();
        }

        /// <summary>
        /// Runs on both check and uncheck. WF needs no folder, so the path, browse and journal
        /// controls are switched off, and the login boxes are only ever switched on here.
        /// </summary>
        private void radioButtonWF_CheckedChanged(object sender, EventArgs e)
        {
            checkBoxJournal.Enabled = false;
            checkBoxLAN.Enabled = true;
            textPath.Enabled = false;
            buttonBrowse.Enabled = false;
            if (checkBoxLAN.Checked)
            {
                textBoxUserName.Enabled = true;
                textBoxPasswordA.Enabled = true;
                textBoxPasswordB.Enabled = true;
            }
        }

        /// <summary>
        /// A path-based choice: turns on the folder, browse and journal controls. The login boxes
        /// follow the LAN checkbox, as in the WF handler.
        /// </summary>
        private void radioButtonFF6_CheckedChanged(object sender, EventArgs e)
        {
            checkBoxJournal.Enabled = true;
            checkBoxLAN.Enabled = true;
            textPath.Enabled = true;
            buttonBrowse.Enabled = true;
            if (checkBoxLAN.Checked)
            {
                textBoxUserName.Enabled = true;
                textBoxPasswordA.Enabled = true;
                textBoxPasswordB.Enabled = true;
            }
        }

        /// <summary>
        /// Same effect as radioButtonFF6_CheckedChanged.
        /// </summary>
        private void radioButtonFF1_CheckedChanged(object sender, EventArgs e)
        {
            checkBoxJournal.Enabled = true;
            checkBoxLAN.Enabled = true;
            textPath.Enabled = true;
            buttonBrowse.Enabled = true;
            if (checkBoxLAN.Checked)
            {
                textBoxUserName.Enabled = true;
                textBoxPasswordA.Enabled = true;
                textBoxPasswordB.Enabled = true;
            }
        }

        /// <summary>
        /// Clicking the path box opens the same folder dialog as the Browse button.
        /// </summary>
        private void textPath_MouseClick(object sender, MouseEventArgs e)
        {
            BrowseForFolder();
        }

        /// <summary>
        /// The only handler that disables the login boxes, since the radio handlers only enable
        /// them.
        /// </summary>
        private void checkBoxLAN_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxLAN.Checked)
            {
                textBoxPasswordA.Enabled = true;
                textBoxPasswordB.Enabled = true;
                textBoxUserName.Enabled = true;
            }
            else
            {
                textBoxPasswordA.Enabled = false;
                textBoxPasswordB.Enabled = false;
                textBoxUserName.Enabled = false;
            }
        }

        private void tsButtonInstall_Click(object sender, EventArgs e)
        {
            InstallFaxServer();
        }

        private void tsButtonRemove_Click(object sender, EventArgs e)
        {
            DialogResult result = MessageBox.Show(UserMessages.CONFIRM_REMOVAL, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (result == DialogResult.Yes)
            {
                RemoveFaxServer();
            }
        }

        private void tsButtonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Edits the access permissions for the Fax Server to override the configurations of the Fritz! Fax Software.
        /// </summary>
        private void WritePermission()
        {
            string appID;
            // Reads the AppID value of the FaxSrv.exe entry. The key must exist: if it is missing,
            // key is null, GetValue throws, and the exception reaches InstallFaxServer.
            using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(@"AppID\FaxSrv.exe"))
            {
                appID = (string)key.GetValue("AppID");
            }
            SetAccessRightsAtOnce(appID);
        }

        /// <summary>
        /// Checks if the service with the specified name is installed or not.
        /// </summary>
        /// <param name="serviceName">Name of the service.</param>
        /// <returns>True if the service with the specified name is installed otherwise false.</returns>
        private static bool IsServiceInstalled(string serviceName)
        {
            ServiceController[] scArray = ServiceController.GetServices();
            foreach (ServiceController sCont in scArray)             
            {
                // Exact, case-sensitive comparison against the service key name, not the display
                // name.
                if (sCont.ServiceName == serviceName)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Inserts a new fax server information in the database for this computer or updates an existing information.
        /// </summary>
        /// <returns>True if successful otherwise false.</returns>
        private bool InsertIntoDB()
        {
            bool success = true;
            uint userID = 0;

            try
            {
                // Without a connection the database call is skipped, and the method still reports
                // success.
                if (_iArchivSystemConfig != null)
                {
                    // Records this computer under argument 2, the same value Load uses to list
                    // servers, along with the product version and the Windows version strings.
                    _iArchivSystemConfig.UpdateServerInformation(2,
                        SystemInformation.ComputerName, _inst.ProductVersion, OS.WindowsVersionString(),
                        Environment.OSVersion.Version.ToString());
                }
            }
            catch (System.Runtime.InteropServices.COMException cex)
            {
                // Only COM errors are caught and reported. Any other exception passes to the
                // caller.
                MessageBox.Show(cex.Message, Text);
                success = false;
            }
            finally
            {
                if (_iDbSrv != null && userID != 0)
                {
                    _iDbSrv.Logout(userID);
                }
            }
            return success;
        }

        /// <summary>
        /// Removes the information for this fax server computer in the database.
        /// </summary>
        /// <returns>True if successful otherwise false.</returns>
        private bool RemoveInDB()
        {
            bool success = true;
            uint userID = 0;

            try
            {
                // Removes the entry for this machine name under argument 2. Without a connection
                // the interface is null, the call throws, and the catch turns that into false.
                _iArchivSystemConfig.RemoveServerInformation(2, Environment.MachineName);
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                if (_iDbSrv != null && userID != 0)
                {
                    _iDbSrv.Logout(userID);
                }
            }
            return success;
        }

        /// <summary>
        /// Checks if a fax server already exists. This will be old version or a new version of Fax Server.
        /// </summary>
        /// <returns></returns>
        private bool FaxServerExists()
        {
            // The label holds a name only when Load found this machine in the database or an
            // install succeeded. RemoveFaxServer clears it again.
            return labelComputerName.Text.Length > 0;
        }

        /// <summary>
        /// Compares the value of label with the name of this computer.
        /// </summary>
        /// <returns></returns>
        private bool IsSameMachine()
        {
            // An empty label gives false for any named machine, so Remove refuses once the label
            // has been cleared.
            return String.Compare(labelComputerName.Text, Environment.MachineName, true) == 0;
        }

        /// <summary>
        /// Opens an alert message to ask the user for validation of modifications.
        /// </summary>
        /// <returns></returns>
        private bool ForceInstall()
        {
            bool forceInstall = true;

            // Asks for confirmation only when a server is already registered here, and No aborts
            // the install.
            if (FaxServerExists())
            {
                DialogResult result = MessageBox.Show(UserMessages.VALIDATE_MODIFICATIONS, Text, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
                if (result == DialogResult.No)
                {
                    forceInstall = false;
                }
            }
            return forceInstall;
        }

        /// <summary>
        /// Installs the fax server.
        /// </summary>
        private void InstallFaxServer()
        {
            if (!ForceInstall())
                return;
            string message;
            // The two password boxes are compared only for a LAN install. A path is required for
            // every choice except WF.
            if (checkBoxLAN.Checked && textBoxPasswordA.Text != textBoxPasswordB.Text)
            {
                message = UserMessages.PASSWORDS_NOT_MATCH;
            }
            else if (textPath.Text.Length == 0 && !radioButtonWF.Checked)
            {
                message = UserMessages.SELECT_PATH;
            }
            else
            {
                bool success = true;
                // if Faxserver is not installed, then register this application.
                if (!IsServiceInstalled("CG PACS Fax Server"))
                {
                    // Success means the service exists after RegisterService has run.
                    success = RegisterService(true);
                }
                if (success && checkBoxLAN.Checked)
                {
                    // Waits five seconds after the registration step before the service logon is
                    // changed.
                    System.Threading.Thread.Sleep(5000);
                    success = ChangeLoginUserOfService("CG PACS Fax Server", textBoxUserName.Text, textBoxPasswordA.Text);
                }
                if (success)
                {
                    // Access rights and the database entry come first. Settings, autostart and the
                    // print-to entry are written only when the database step succeeds.
                    WritePermission();
                    bool dbSuccess = InsertIntoDB();
                    if (dbSuccess)
                    {
                        SaveSettings();
                        // Filling the label marks this machine as registered, so a later install
                        // asks for confirmation and Remove is allowed.
                        labelComputerName.Text = Environment.MachineName;
                        message = UserMessages.SRV_INSTALLED;
                        CheckPrintTo();
                        tsButtonRemove.Enabled = true;
                    }
                    else
                    {
                        message = UserMessages.SRV_NOT_IN_DB;
                    }
                }
                else
                {
                    message = UserMessages.SRV_NOT_AS_SERVICE;
                }
            }
            ShowMessage(message, MessageBoxIcon.None);
        }

        /// <summary>
        /// Constructs path to the install folder of fax server.
        /// </summary>
        /// <returns></returns>
        private string PathToFaxServerFolder()
        {
            // No separator is added, so InstallDir must end with a backslash. For example,
            // "C:\App\" gives "C:\App\Common\FaxSrv".
            return _inst.InstallDir + @"Common\FaxSrv";
        }

        /// <summary>
        /// Registers the fax server as service and the fax dispatcher for autostart during an update.
        /// </summary>
        public void RegisterServiceForUpdate()
        {
            // The form is not shown here, so Load never runs. That is why _inst is loaded here,
            // and why no radio button is checked, which makes RegisterService start the dispatcher
            // and RegisterFaxDispatcher write the autostart entry.
            _isUpdate = true;
            _inst = Installation.Load();
            // Appends the libs folder to the PATH of this process, and the processes started below
            // inherit it.
            string path = Environment.GetEnvironmentVariable("path");
            path = path + ";" + _inst.InstallDir + @"Common\libs";
            Environment.SetEnvironmentVariable("path", path);
            RegisterService(true);
            RegisterFaxDispatcher();
        }

        /// <summary>
        /// Registers a FaxServer as service.
        /// </summary>
        /// <param name="InSM">
        /// If true then register the fax server as service in Service Manager.
        /// Otherwise unregister the fax server as service in Service Manager.
        /// </param>
        /// <returns>True if the service is installed afterwards otherwise false.</returns>
        private bool RegisterService(bool InSM)
        {
            string path = PathToFaxServerFolder();

            try
            {
                // A missing server folder skips every step. The result then only shows whether the
                // service already existed.
                if (Directory.Exists(path))
                {
                    var psi = new ProcessStartInfo();

                    if (InSM)
                    {
                        psi.Arguments = " /service";
                    }
                    else
                    {
                        psi.Arguments = " /unregserver";
                    }
                    psi.FileName = path + @"\FaxServer.exe";
                    psi.WorkingDirectory = path;

                    var p = new Process();
                    p.StartInfo = psi;
                    p.Start();
                    // Waiting for the exit makes the service check at the end see the work of the
                    // registration call.
                    p.WaitForExit();
                    p.Dispose();

                    // After a registration for a non-WF choice, the dispatcher is started. In
                    // every other case, including removal and WF, every running process named
                    // FaxDispatcher is killed.
                    if ((!radioButtonWF.Checked) && InSM)
                    {
                        Process.Start(path + @"\FaxDispatcher.exe");
                    }
                    else
                    {
                        Process[] faxDisps = Process.GetProcessesByName("FaxDispatcher");
                        foreach (Process fax in faxDisps)
                        {
                            fax.Kill();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are shown but not returned, so the caller learns only the final service
                // state.
                MessageBox.Show(ex.Message, Text);
            }

            // For a removal, false is the wanted result, which is why RemoveFaxServer tests
            // !serviceSuccess.
            return IsServiceInstalled("CG PACS Fax Server");
        }

        ///  <summary>
        ///  Given a UNC path, evaluate the path, and if a mapped drive, return the full UNC path.
        /// </summary>
        /// <param name="drive">UNC or Local path.</param>
        /// <param name="uncPath">OUT string if return value 0.</param>
        /// <returns></returns>
        private int UNCPath(string drive, out string uncPath)
        {
            // Stays non-zero unless a UNC root is found. On failure, uncPath still holds the path
            // root.
            int result = 1200;  // error code returned.

            // GetPathRoot gives "Z:\" for "Z:\Fax\In" and "\\srv\share" for "\\srv\share\Fax".
            // Only drive roots go through the network lookup.
            uncPath = Path.GetPathRoot(drive);
            if (uncPath != null && uncPath.Length > 1 && uncPath[1] == ':')
            {
                var di = new DriveInfo(uncPath.Substring(0, 1));
                if (di.DriveType == DriveType.Network)
                {
                    // The buffer holds 128 characters. A longer remote name makes
                    // WNetGetConnection return non-zero, and the drive root is kept.
                    var remoteNameBuffer = new StringBuilder(128);
                    int remoteNameBufferSize = remoteNameBuffer.Capacity;

                    // get the full UNC path in a network drive:
                    result = WNetGetConnection(uncPath.Substring(0, 2), remoteNameBuffer, ref remoteNameBufferSize);
                    if (result == 0)
                    {
                        uncPath = remoteNameBuffer.ToString();
                    }
                }
            }

            // A root whose second character is a backslash counts as success, whether it came from
            // a mapped drive or from UNC input. A local "C:\" fails with the initial code.
            if (uncPath != null && uncPath.Length > 1 && uncPath[1] == '\\')
            {
                result = 0;
            }

            return result;
        }

        /// <summary>
        /// Deletes the settings of Faxserver from File, Shortcut, Registry etc.
        /// </summary>
        /// <returns>True if successful otherwise false.</returns>
        private bool DeleteSettingsInRegistry()
        {
            bool success = true;
            RegistryKey localMachine = null;
            try
            {
                // Saving a fresh FaxManager marked valid replaces the stored settings with its
                // defaults.
                var settings = new FaxManager();
                settings.Valid = true;
                settings.Save();
                localMachine = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run", true);
                if (localMachine != null)
                {
                    // Passing false makes a missing value not an error.
                    localMachine.DeleteValue("FaxDispatcher", false);
                }
            }
            catch (Exception)
            {
                success = false;
            }
            finally
            {
                if (localMachine != null)
                {
                    localMachine.Close();
                }
            }
            return success;
        }

        /// <summary>
        /// Removes the information for this fax server computer in the database.
        /// </summary>
        private void RemoveFaxServer()
        {
            string message;
            // Removal runs only for the machine shown in the label. Otherwise only a message is
            // shown, and the fields below are still reset.
            if (IsSameMachine())
            {
                // The order is: database entry, then settings and autostart entry, then service
                // unregistration, which also kills any running dispatcher.
                bool dbSuccess = RemoveInDB();

                bool registrySuccess = DeleteSettingsInRegistry();
                bool serviceSuccess = RegisterService(false);

                // RegisterService returns whether the service still exists, so success here needs
                // it to be gone.
                if (dbSuccess && registrySuccess && !serviceSuccess)
                {
                    message = UserMessages.SRV_UNINSTALLED;
                }
                else
                {
                    message = UserMessages.SRV_NOT_FULLY_DELETED;
                    // If the database step succeeded, the failure lies in the settings or service
                    // step, and SRV_NOT_EXECUTABLE is added. Otherwise the database message is
                    // added, plus the registry message when that step failed as well.
                    if (dbSuccess)
                    {
                        message = message + "\r\n" + UserMessages.SRV_NOT_EXECUTABLE;
                    }
                    else
                    {
                        message = message + "\r\n" + UserMessages.SRV_NOT_DELETED_IN_DB;
                        if (!registrySuccess)
                        {
                            message = message + "\r\n" + UserMessages.SRV_NOT_DELETED_IN_REG;
                        }
                    }
                }

                // Cleared even after a partial failure, so this machine now counts as unregistered
                // for both install and remove.
                labelComputerName.Text = "";
            }
            else
            {
                message = UserMessages.SRV_DELETE_SAME_MACHINE;
            }

            ShowMessage(message, MessageBoxIcon.None);

            // The form is reset in both branches. Unchecking LAN also fires its handler, which
            // disables the login boxes.
            textPath.Text = "";
            textBoxUserName.Text = "";
            textBoxPasswordA.Text = "";
            textBoxPasswordB.Text = "";
            checkBoxLAN.Checked = false;
            checkBoxJournal.Checked = false;
            textBoxUserName.Enabled = false;
            textBoxPasswordA.Enabled = false;
            textBoxPasswordB.Enabled = false;
        }

        /// <summary>
        /// Sets the print-to command for TIFF files in Registry depending on the Windows version.
        /// </summary>
        private void CheckPrintTo()
        {
            // Key AppID
            String sKeyApp;
            // New key value
            String sKeyValue;
            // App id
            String appId = "";
            try
            {   // Read app ID
                sKeyApp = @".tif";
                using (RegistryKey key = Registry.ClassesRoot.OpenSubKey(sKeyApp))
                {
                    // The default value of .tif names the class key whose print-to command is set
                    // below. A missing .tif key throws, and the catch skips the whole update.
                    appId = (String)key.GetValue("", "");
                }
                sKeyApp = appId + @"\shell\printto\command";

                if (Environment.OSVersion.Version.Major < 6) // prior to Windows Vista
                {
                    sKeyValue = "rundll32.exe shimgvw.dll,ImageView_PrintTo /pt \"%1\" \"%2\" \"%3\" \"%4\"";
                }
                else // Windows Vista and later
                {
                    sKeyValue = "\"%SystemRoot%\\System32\\rundll32.exe\" \"%SystemRoot%\\System32\\shimgvw.dll\",ImageView_PrintTo /pt \"%1\" \"%2\" \"%3\" \"%4\"";
                }
                using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(sKeyApp))
                {
                    // Stored as an expandable string, so %SystemRoot% is resolved when the command
                    // is run.
                    key.SetValue("", sKeyValue, RegistryValueKind.ExpandString);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Change logon user of the service.
        /// </summary>
        /// <param name="serviceName"></param>
        /// <param name="userName"></param>
        /// <param name="password"></param>
        /// <returns>True if the service runs with the account afterwards.</returns>
        private bool ChangeLoginUserOfService(string serviceName, string userName, string password)
        {
            // The account first gets its logon right through SetLogonRight. The service logon is
            // changed only if that succeeds.
            bool success = ConfigService.SetLogonRight(userName);
            if (success)
            {
                // The ".\" prefix names an account on the local computer.
                success = ConfigService.ChangeLogon(serviceName, @".\" + userName, password);
            }
            return success;
        }

        #region Code generated by Designer

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FaxSettingsView));
            this.radioButtonWF = new System.Windows.Forms.RadioButton();
            this.radioButtonFF1 = new System.Windows.Forms.RadioButton();
            this.radioButtonFF6 = new System.Windows.Forms.RadioButton();
            this.textPath = new System.Windows.Forms.TextBox();
            this.checkBoxJournal = new System.Windows.Forms.CheckBox();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.tsMenu = new System.Windows.Forms.ToolStrip();
            this.tsButtonInstall = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.tsButtonRemove = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsButtonClose = new System.Windows.Forms.ToolStripButton();
            this.labelFolder = new System.Windows.Forms.Label();
            this.labelTitleFaxServer = new System.Windows.Forms.Label();
            this.labelComputerName = new System.Windows.Forms.Label();
            this.checkBoxLAN = new System.Windows.Forms.CheckBox();
            this.textBoxUserName = new System.Windows.Forms.TextBox();
            this.labelUserName = new System.Windows.Forms.Label();
            this.labelPasswordA = new System.Windows.Forms.Label();
            this.textBoxPasswordA = new System.Windows.Forms.TextBox();
            this.textBoxPasswordB = new System.Windows.Forms.TextBox();
            this.labelPasswordB = new System.Windows.Forms.Label();
            this.tsMenu.SuspendLayout();
            this.SuspendLayout();
            // 
            // radioButtonWF
            // 
            resources.ApplyResources(this.radioButtonWF, "radioButtonWF");
            this.radioButtonWF.Name = "radioButtonWF";
            this.radioButtonWF.TabStop = true;
            this.radioButtonWF.UseVisualStyleBackColor = true;
            this.radioButtonWF.CheckedChanged += new System.EventHandler(this.radioButtonWF_CheckedChanged);
            // 
            // radioButtonFF1
            // 
            resources.ApplyResources(this.radioButtonFF1, "radioButtonFF1");
            this.radioButtonFF1.Name = "radioButtonFF1";
            this.radioButtonFF1.TabStop = true;
            this.radioButtonFF1.UseVisualStyleBackColor = true;
            this.radioButtonFF1.CheckedChanged += new System.EventHandler(this.radioButtonFF1_CheckedChanged);
            // 
            // radioButtonFF6
            // 
            resources.ApplyResources(this.radioButtonFF6, "radioButtonFF6");
            this.radioButtonFF6.Name = "radioButtonFF6";
            this.radioButtonFF6.TabStop = true;
            this.radioButtonFF6.UseVisualStyleBackColor = true;
            this.radioButtonFF6.CheckedChanged += new System.EventHandler(this.radioButtonFF6_CheckedChanged);
            // 
            // textPath
            // 
            this.textPath.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.textPath, "textPath");
            this.textPath.Name = "textPath";
            // 
            // checkBoxJournal
            // 
            resources.ApplyResources(this.checkBoxJournal, "checkBoxJournal");
            this.checkBoxJournal.Name = "checkBoxJournal";
            this.checkBoxJournal.UseVisualStyleBackColor = true;
            // 
            // buttonBrowse
            // 
            resources.ApplyResources(this.buttonBrowse, "buttonBrowse");
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // tsMenu
            // 
            this.tsMenu.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.tsMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsButtonInstall,
            this.toolStripSeparator1,
            this.tsButtonRemove,
            this.toolStripSeparator2,
            this.tsButtonClose});
            resources.ApplyResources(this.tsMenu, "tsMenu");
            this.tsMenu.Name = "tsMenu";
            // 
            // tsButtonInstall
            // 
            resources.ApplyResources(this.tsButtonInstall, "tsButtonInstall");
            this.tsButtonInstall.Name = "tsButtonInstall";
            this.tsButtonInstall.Click += new System.EventHandler(this.tsButtonInstall_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // tsButtonRemove
            // 
            resources.ApplyResources(this.tsButtonRemove, "tsButtonRemove");
            this.tsButtonRemove.Name = "tsButtonRemove";
            this.tsButtonRemove.Click += new System.EventHandler(this.tsButtonRemove_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // tsButtonClose
            // 
            resources.ApplyResources(this.tsButtonClose, "tsButtonClose");
            this.tsButtonClose.Name = "tsButtonClose";
            this.tsButtonClose.Click += new System.EventHandler(this.tsButtonClose_Click);
            // 
            // labelFolder
            // 
            resources.ApplyResources(this.labelFolder, "labelFolder");
            this.labelFolder.Name = "labelFolder";
            // 
            // labelTitleFaxServer
            // 
            resources.ApplyResources(this.labelTitleFaxServer, "labelTitleFaxServer");
            this.labelTitleFaxServer.Name = "labelTitleFaxServer";
            // 
            // labelComputerName
            // 
            resources.ApplyResources(this.labelComputerName, "labelComputerName");
            this.labelComputerName.Name = "labelComputerName";
            // 
            // checkBoxLAN
            // 
            resources.ApplyResources(this.checkBoxLAN, "checkBoxLAN");
            this.checkBoxLAN.Name = "checkBoxLAN";
            this.checkBoxLAN.UseVisualStyleBackColor = true;
            this.checkBoxLAN.CheckedChanged += new System.EventHandler(this.checkBoxLAN_CheckedChanged);
            // 
            // textBoxUserName
            // 
            this.textBoxUserName.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.textBoxUserName, "textBoxUserName");
            this.textBoxUserName.Name = "textBoxUserName";
            // 
            // labelUserName
            // 
            resources.ApplyResources(this.labelUserName, "labelUserName");
            this.labelUserName.Name = "labelUserName";
            // 
            // labelPasswordA
            // 
            resources.ApplyResources(this.labelPasswordA, "labelPasswordA");
            this.labelPasswordA.Name = "labelPasswordA";
            // 
            // textBoxPasswordA
            // 
            this.textBoxPasswordA.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.textBoxPasswordA, "textBoxPasswordA");
            this.textBoxPasswordA.Name = "textBoxPasswordA";
            this.textBoxPasswordA.UseSystemPasswordChar = true;
            // 
            // textBoxPasswordB
            // 
            this.textBoxPasswordB.BackColor = System.Drawing.Color.WhiteSmoke;
            resources.ApplyResources(this.textBoxPasswordB, "textBoxPasswordB");
            this.textBoxPasswordB.Name = "textBoxPasswordB";
            this.textBoxPasswordB.UseSystemPasswordChar = true;
            // 
            // labelPasswordB
            // 
            resources.ApplyResources(this.labelPasswordB, "labelPasswordB");
            this.labelPasswordB.Name = "labelPasswordB";
            // 
            // FaxSettingsView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.labelPasswordB);
            this.Controls.Add(this.textBoxPasswordB);
            this.Controls.Add(this.textBoxPasswordA);
            this.Controls.Add(this.labelPasswordA);
            this.Controls.Add(this.labelUserName);
            this.Controls.Add(this.textBoxUserName);
            this.Controls.Add(this.checkBoxLAN);
            this.Controls.Add(this.labelComputerName);
            this.Controls.Add(this.labelTitleFaxServer);
            this.Controls.Add(this.labelFolder);
            this.Controls.Add(this.tsMenu);
            this.Controls.Add(this.buttonBrowse);
            this.Controls.Add(this.checkBoxJournal);
            this.Controls.Add(this.textPath);
            this.Controls.Add(this.radioButtonFF6);
            this.Controls.Add(this.radioButtonFF1);
            this.Controls.Add(this.radioButtonWF);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FaxSettingsView";
            this.ShowIcon = false;
            this.Load += new System.EventHandler(this.SetupFaxServer_Load);
            this.tsMenu.ResumeLayout(false);
            this.tsMenu.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
