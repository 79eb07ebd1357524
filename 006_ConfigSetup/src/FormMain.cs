/*
 * Configures an installed client/server setup from a settings XML and runs the setup steps, either
 * in an interactive window or as an automated run. Load reads the XML into the installation
 * objects, applies command-line switches, and decides between the interactive and the automated
 * view. In the automated case, Shown starts a background worker that runs the new-installation or
 * update sequence while the UI thread pumps messages. Every step reports through the AddText
 * overloads. These either queue a MessageInfo through the worker's progress event or write it
 * straight into the message grid. Menu handlers write printer and client options to the registry
 * or to the client settings as soon as a check mark changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

using Microsoft.Win32;



namespace Config.Setup {
   /// <summary>
   /// This formular is the main panel to setup and configurate the client software. 
   /// </summary>
   public partial class FormMain : Form {
      /// <summary>
      /// PropertyGroup nodes under the XML root element. ReadConfigXml must set this before
      /// NodeValue can find anything.
      /// </summary>
      private XmlNodeList _propertyGroups;
      /// <summary>
      /// Current installation settings. ReadConfigXml fills them from the XML; they can later be
      /// replaced by stored settings, by the change-server dialog or by a reload.
      /// </summary>
      private Settings.Installation _inst;
      private InstallationProperties _instProps;
      /// <summary>
      /// Running message counter. InsertMessageInDataGridView increments it on the UI thread, and
      /// AddText reads it as the progress value while the worker is busy. It is volatile because
      /// both threads touch it.
      /// </summary>
      private volatile int _progressState = 1;
      private bool _isDefView = true;
      /// <summary>
      /// Width of the first message column as laid out by the designer. Load captures it and the
      /// reinstall handler restores it.
      /// </summary>
      private int defWidth = 200;
      /// <summary>
      /// Set by the "-datasource" switch. In the interactive view it locks the toolbar and shows
      /// the data-source grid instead of the details.
      /// </summary>
      private bool _showDS = false;
      private bool _isServer = false;
      private bool _isClient = false;
      /// <summary>
      /// Set by the "-silent" switch. Every AddText overload returns early when it is set, so no
      /// messages are recorded.
      /// </summary>
      private bool _isSilent = false;
      /// <summary>
      /// Set when the command line contains "-embedded". It selects the automated background run in
      /// Shown instead of the interactive details view.
      /// </summary>
      private bool _isAutomated = false;
      /// <summary>
      /// License values read from the XML License group. They are applied only on a silent new
      /// server installation in RunWorkerCompleted.
      /// </summary>
      private string _licenseName = "";
      private string _licenseSerial = "";
      private string _licenseKey = "";

      [DllImport("Permission.dll", EntryPoint = "SetAccessRightsAtOnce", SetLastError=false)]
      static extern Boolean SetAccessRightsAtOnce(string appID);


      /// <summary>
      /// Appends the machine name to the title. The form stays invisible until Shown makes it
      /// visible, so the user never sees the layout changes made in Load.
      /// </summary>
      public FormMain() {
         InitializeComponent();

         this.Text += " - " + Environment.MachineName;
         Visible = false;
      }


      private void FormMain_Load(object sender, EventArgs e) {
         // This is a substring search over the whole command line, unlike the exact-match switches
         // in ExecuteParameterCall.
         if (Environment.CommandLine.IndexOf("-embedded") != -1) {
            _isAutomated = true;
         }

         // XML settings read in
         if (!ReadConfigXml()) {
            // ReadConfigXml fails on a missing file and also on a malformed numeric value, because
            // Convert throws on an empty or non-numeric string.
            MessageBox.Show(UserMessages.SETTINGS_NOT_FOUND, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            Close();
            // Without the settings there is no installation to configure.
            return;
         } else {
            // basic settings read in if possible
            if (!_isAutomated) {
               // In interactive mode, valid stored settings replace the values just read from the
               // XML. A false result only warns and does not stop loading.
               if (!ReadBasicSettings()) {
                  MessageBox.Show(UserMessages.SETTINGS_NOT_FOUND_BASIC, this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
               }
            }
            labelProgressBar.Text = _inst.ProductName + Properties.Resources.CONFIGURE_APP;
            // Captured before any ConfigureDataGridView call changes the width, so it holds the
            // designer value.
            defWidth = dataGridViewMessages.Columns[0].Width;
            // disable or enable 'Reinstall server services'
            tsmiReinstallServices.Enabled = (_inst.ServerName.ToLower() == Environment.MachineName.ToLower());
         }

         // ALL counts as both server and client, so both flags are true for it.
         _isServer = (_inst.InstallType == Settings.eInstallType.SERVER || _inst.InstallType == Settings.eInstallType.ALL);
         _isClient = (_inst.InstallType == Settings.eInstallType.CLIENT || _inst.InstallType == Settings.eInstallType.ALL);

         // evaluate paramteres
         ExecuteParameterCall();

         // The VDDS menu item stays visible only when the current culture's LCID equals 1031.
         if (Thread.CurrentThread.CurrentCulture.LCID != 1031) {
            tsmiVDDS.Visible = false;
         }

         // Switches to the compact progress view: the progress bar and label are shown, the
         // message grid is hidden, and the Details button can reveal the grid.
         if (_isAutomated) {
            buttonDetails.Visible = true;
            dataGridViewMessages.Visible = false;
            labelDataGrid.Visible = false;
            labelProgressBar.Visible = true;
            progressBarConfig.Visible = true;
            progressBarConfig.Update();
         }
      }


      /// <summary>
      /// Runs once the window is first displayed. It chooses the automated setup run or the
      /// interactive configuration view.
      /// </summary>
      private void FormMain_Shown(object sender, EventArgs e) {
         Visible = true;
         BringToFront();

         if (_isAutomated) {
            // InstallDir must end with a path separator for this to land inside it, e.g. "C:\App\"
            // gives "C:\App\setup.lck". The empty file exists only while the background run lasts
            // and is deleted at the end of this block.
            FileInfo fi = new FileInfo(_inst.InstallDir + "setup.lck");
            fi.CreateText().Close();
            // Hiding the toolbar also marks the run as automated for FormMain_FormClosing, which
            // asks for confirmation while the progress bar is still enabled.
            toolStripMenu.Visible = false;
            tsbClose.Text = Properties.Resources.CONTINUE;
            tsbClose.Image = Properties.Resources.next;

            // create all new COM security permission
            if (_instProps.IsUpdate == 0 && (_isServer || _isClient)) {
               WriteCOMPermissions();
            }

            bgw_setuptasks.RunWorkerAsync();
            
            // wait until the background tasks have finished
            while (bgw_setuptasks.IsBusy) {
               // Keeps the UI responsive while blocking here. ProgressChanged and
               // RunWorkerCompleted are raised inside these DoEvents calls, so the license and
               // settings dialogs opened in RunWorkerCompleted close before the code below runs.
               Application.DoEvents();
            }

            // Returns to the compact view if the user opened the details during the run.
            if (dataGridViewMessages.Visible) {
               buttonDetails_Click(buttonDetails, new EventArgs());
            }
            labelProgressBar.Text = _inst.ProductName + Properties.Resources.CONFIGURE_APP_END;

            progressBarConfig.Visible = false;
            // Disabling the bar ends the close confirmation in FormMain_FormClosing and keeps
            // buttonDetails_Click from showing it again.
            progressBarConfig.Enabled = false;
            buttonNext.Visible = !dataGridViewMessages.Visible;
            buttonNext.Enabled = !dataGridViewMessages.Visible;
            Update();

            fi.Delete();
            
            if(_isSilent) {
               Close();
            }
         } else {
            // Loads the check states of the printer and client menus. Setting each Checked value
            // raises its CheckedChanged handler, which writes the same value back.
            SetPrinterSettings();
            SetClientSettings();

            progressBarConfig.Enabled = false;
            ShowInstallationDetails();
            // In data-source mode the three toolbar menus are disabled, so only Close remains
            // usable.
            if (_showDS) {
               tsbSettings.Enabled = false;
               tsbPrinter.Enabled = false;
               tsbOptions.Enabled = false;

               ShowDatasources();
            }
         }
      }


      private void FormMain_FormClosing(object sender, FormClosingEventArgs e) {
         // Applies only during an automated run whose progress bar is still enabled. The form is
         // dimmed while the AbortConfig dialog is open, and an OK result from that dialog cancels
         // the close.
         if (!toolStripMenu.Visible && progressBarConfig.Enabled) {
            Opacity = 0.65;
            AbortConfig af = new AbortConfig();
            DialogResult result = af.ShowDialog(this.Text);
            if (result == DialogResult.OK) {
               e.Cancel = true;
            }
            Opacity = 1;
         }
      }


      /// <summary>
      /// Runs during Load after _inst is filled, so switches that use _inst see the XML or stored
      /// values. All leading dashes are stripped, so "--silent" and "-silent" both match. Matching
      /// is exact and case-sensitive. Find returns null for an absent switch, and
      /// IsNullOrWhiteSpace treats null as absent.
      /// </summary>
      private void ExecuteParameterCall() {
         List<string> parameters = new List<string>();

         foreach (string arg in Environment.GetCommandLineArgs()) {
            if (arg.StartsWith("-")) {
               parameters.Add(arg.TrimStart(new char[] { '-' }));
            }
         }

         if (!string.IsNullOrWhiteSpace(parameters.Find(tmp => tmp == "silent"))) {
            // Silent runs start minimized and stay out of the taskbar.
            WindowState = FormWindowState.Minimized;
            ShowInTaskbar = false;
            _isSilent = true;
         }

         if (!string.IsNullOrWhiteSpace(parameters.Find(tmp => tmp == "datasource"))) {
            _showDS = true;
         }

         // admin tool: create new component/application permissions
         if (!string.IsNullOrWhiteSpace(parameters.Find(tmp => tmp == "permission"))) {
            WriteCOMPermissions();
         }

         // admin tool: create new settings
         if (!string.IsNullOrWhiteSpace(parameters.Find(tmp => tmp == "create"))) {
            ConfigureInstallation.RecreateSettings(_inst, _instProps);
         }

         // admin tool: create firewall exceptions
         if (!string.IsNullOrWhiteSpace(parameters.Find(tmp => tmp == "firewall"))) {
            ConfigureInstallation.WindowsFirewall();
         }

         // admin tool: clean firewall exceptions
         if (!string.IsNullOrWhiteSpace(parameters.Find(tmp => tmp == "cleanfirewall"))) {
            ConfigureInstallation.CleanWindowsFirewall();
         }

         // admin tool: validate settings for update
         if (!string.IsNullOrWhiteSpace(parameters.Find(tmp => tmp == "validate"))) {
            ConvertSettings.ValidateToUpdate();
         }

         // admin tool: repair HKLM\Software\SYSALIN\PACS\Servername key parameter after upgrade
         if (!string.IsNullOrWhiteSpace(parameters.Find(tmp => tmp == "repair"))) {
            try {
               // An exception from a missing key or from missing access is swallowed, so this
               // switch can fail without any message.
               RegistryKey cgkey = Registry.LocalMachine.OpenSubKey("Software\\SYSALIN\\PACS", true);
               cgkey.SetValue("ServerName", _inst.ServerName);
               cgkey.Close();
            } catch (Exception) { }
         }

         // admin tool: VDDS setup parameter
         if (!string.IsNullOrWhiteSpace(parameters.Find(tmp => tmp == "vdds"))) {
            VDDS vdds = new VDDS();
            vdds.SetupVDDSMedia();
         }

         // admin tool parameter '-access': change directory access,, warning: very slow
         if (!string.IsNullOrWhiteSpace(parameters.Find(tmp => tmp == "access"))) {
            // Each switch below runs independently, in the order written, so several can be
            // combined in one call.
            ArchiveInstallation.AdjustDirectoryAccessRights(_inst.InstallDir);
         }

         // admin tool parameter '-quick': update start menu, shell extension
         if (!string.IsNullOrWhiteSpace(parameters.Find(tmp => tmp == "quick"))) {
            ConfigureInstallation.CreateLinkToPrinterSetup();
            ConfigureInstallation.InstallShellExtension(Config.Settings.ArchiveFolder.CommonLibs);
         }

         // admin tool parameter '-upgrade': upgrade complete settings, migration
         if (!string.IsNullOrWhiteSpace(parameters.Find(tmp => tmp == "upgrade"))) {
            // Runs the update sequence synchronously during Load. The worker is not busy then, so
            // the messages go straight into the grid.
            ConfigureUpdateInstallation();
         }

         // close application-parameter '-exit'
         if (!string.IsNullOrWhiteSpace(parameters.Find(tmp => tmp == "exit"))) {
            // Closing from Load ends the application after the switches above have run.
            Close();
         }
      }


      private void SetPrinterSettings() {
         try {
            // Opens the 64-bit registry view explicitly, so a 32-bit process still reads the same
            // printer key.
            RegistryKey rkLocalMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
            if (rkLocalMachine != null) {
               RegistryKey rkPrinter = rkLocalMachine.OpenSubKey(@"SOFTWARE\SYSALIN\VALVIVEX Archive Printer\Converter\TIFF", true);
               if (rkPrinter != null) {
                  // A missing value reads as 0 and falls into the default case. A value stored as
                  // a non-DWORD type fails the int cast, and the catch below swallows the error.
                  switch ((int)rkPrinter.GetValue("Bits per pixel", 0)) {
                     case 1: {
                           tsmiColour.Checked = false;
                           tsmiGreyscales.Checked = false;
                           tsmiGrey.Checked = true;
                           break;
                        }
                     case 8: {
                           tsmiColour.Checked = false;
                           tsmiGrey.Checked = false;
                           tsmiGreyscales.Checked = true;
                           break;
                        }
                     case 24: {
                           tsmiGrey.Checked = false;
                           tsmiGreyscales.Checked = false;
                           tsmiColour.Checked = true;
                           break;
                        }
                     // An unknown depth is normalized to 24-bit colour with grayscale off. Colour
                     // is the only menu item checked here.
                     default: {
                           tsmiColour.Checked = true;
                           tsmiGrey.Checked = false;
                           rkPrinter.SetValue("Bits per pixel", 24, RegistryValueKind.DWord);
                           rkPrinter.SetValue("Grayscale", 0, RegistryValueKind.DWord);
                           break;
                        }
                  }
                  rkPrinter.Close();
               } else {
                  // Without the printer key, the colour submenu is disabled, so the CheckedChanged
                  // handlers can never write to the missing key.
                  tsmiPrintColour.Enabled = false;
               }
               rkLocalMachine.Close();
            }
         } catch (Exception) { }
      }


      private void SetClientSettings() {
         // Each Checked assignment below that changes a state fires a CheckedChanged handler,
         // which loads and saves the client settings again with the same value.
         Settings.Client clientSettings = Settings.Client.Load();
         tsmiPrintPreview.Checked = clientSettings.IsPrintPreviewActive;
         tsmiLoadThumbnails.Checked = clientSettings.LoadThumbnails;
         tsmiShow.Checked = clientSettings.ShowPageItems;
         tsmiImportEmailFromOutlook.Checked = clientSettings.UseOutlookImport;
         tsmiShowQuickarchivDlg.Checked = clientSettings.UseQuickArchiveRecordDlg;
         tsmiQuickArchiveSerial.Checked = clientSettings.UseQuickArchiveSerial;
         tsmiSierraDithering.Checked = clientSettings.UseSierraDithering;

         // The page-items option is offered only for the Dicom product ID.
         if (_inst.ProductID != (int)Settings.ProductID.Dicom) {
            tsmiShow.Visible = false;
         }
      }


      /// <summary>
      /// Fills the message grid with label/value rows through the two-string AddText overload. That
      /// overload bypasses the worker and writes straight to the grid.
      /// </summary>
      private void ShowInstallationDetails() {
         labelDataGrid.Text = Properties.Resources.INFO_TITLE;
         // A 120-pixel first column holds the labels, and the second column fills the rest,
         // left-aligned.
         ConfigureDataGridView(120, DataGridViewContentAlignment.MiddleLeft);
         AddText(Properties.Resources.INFO_PRODUCTNAME + ":", _inst.ProductName);
         AddText(Properties.Resources.INFO_PRODUCTVERSION + ":", _inst.ProductVersion);
         AddText(Properties.Resources.INFO_NEWINSTALL + ":", _instProps.IsUpdate == 0 ? Properties.Resources.YES : Properties.Resources.NO);
         AddText(Properties.Resources.INFO_INSTALLTYPE + ":", _inst.InstallType.ToString());
         AddText(Properties.Resources.INFO_INSTALLDIR + ":", _inst.InstallDir);
         AddText(Properties.Resources.INFO_SHAREDFOLDER + ":", _inst.CommonSharedFolder);
         AddText(Properties.Resources.INFO_SERVER + ":", _inst.ServerName);
      }


      /// <summary>
      /// Appends one line per message row, each prefixed with the current short time. The log
      /// folder under CommonApplicationData must already exist, or AppendText throws.
      /// </summary>
      private void SaveDataGridView() {
         string dg_path = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
         dg_path += @"\SYSALIN\Archive\config.setup.exe.log";

         using (TextWriter tw = File.AppendText(dg_path)) {
            foreach (DataGridViewRow row in dataGridViewMessages.Rows) {
               tw.WriteLine(DateTime.Now.ToShortTimeString() + " " + row.Cells[0].Value);
            }
            tw.Flush();
            tw.Close();
         }
      }


      /// <summary>
      /// Builds a TypeID-to-name lookup first, then lists the current data sources with their type
      /// names.
      /// </summary>
      private void ShowDatasources() {
         dgwDataSources.Rows.Clear();
         List<object[]> dbData = new List<object[]>();
         Dictionary<short, string> dictionaryDT = new Dictionary<short, string>(30);

         try {
            Archive.DbClient.DbQuery find_ds_type = new Archive.DbClient.DbQuery();
            dbData = find_ds_type.Select("SELECT TypeID, Type FROM [DS_Type]");
            foreach (var item in dbData) {
               // The casts require TypeID to arrive as a short. A duplicate TypeID makes Add
               // throw, and the catch leaves the dictionary partly filled.
               dictionaryDT.Add((short)item[0], (string)item[1]);
            }
         } catch (Exception) {
         }
         dbData = null;

         try {
            Archive.DbClient.DbQuery find_ds = new Archive.DbClient.DbQuery();
            dbData = find_ds.Select("SELECT Computer, Name, TypeID FROM [DS_Current]");

            // The grids are swapped only after the second query succeeds. On failure, the message
            // grid stays visible and the user gets a notice instead.
            dataGridViewMessages.Visible = false;
            dgwDataSources.Visible = true;

            foreach (var item in dbData) {
               // Types missing from the lookup show as an empty string, e.g. when the first query
               // failed.
               var dsTypeText = dictionaryDT.ContainsKey((short)item[2]) ? dictionaryDT[(short)item[2]] : "";
               dgwDataSources.Rows.Add(new object[] { item[0], item[1], dsTypeText});
            }

         } catch (Exception) {
            MessageBox.Show(UserMessages.NO_DTQ_INSTALLED, this.Text);            
         }
      }


      #region parsing setup_config.xml
      /// <summary>
      /// Read the config.xml and transfer the data into Installation object.
      /// </summary>
      /// <returns>True, if the properties were read.</returns>
      private bool ReadConfigXml() {
         // Reads the file in the shared application-data folder. Any exception, including from
         // Convert on a missing or non-numeric value, makes the method return false with _inst
         // possibly half-filled.
         bool result = true;
         string settingPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
         settingPath += @"\SYSALIN\Archive\setup_config.xml";

         try {
            //load xml document
            XmlReaderSettings xsettings = new XmlReaderSettings();
            xsettings.ConformanceLevel = ConformanceLevel.Fragment;
            xsettings.IgnoreWhitespace = true;
            xsettings.IgnoreComments = true;

            using (XmlReader reader = XmlReader.Create(settingPath, xsettings)) {
               XmlDocument doc = new XmlDocument();
               doc.Load(reader);

               _propertyGroups = doc.DocumentElement.SelectNodes("PropertyGroup");
               _instProps.SourceDir = NodeValue("General", "SourceDir");
               // NodeValue returns "" for a missing property, and Convert.ToUInt16("") throws, so
               // "Update" must be present.
               _instProps.IsUpdate = Convert.ToUInt16(NodeValue("General", "Update"));
               _instProps.IsDefaultDB = (NodeValue("General", "DBType") == "1");
               _instProps.HasDemoData = (NodeValue("General", "DemoData") == "1");

               // For an update, the stored installation is loaded first and the XML values below
               // overwrite its fields. A new installation starts from an empty object.
               if (_instProps.IsUpdate != 0) {
                  _inst = Settings.Installation.Load();
               } else {
                  _inst = new Settings.Installation();
               }

               // The XML holds a numeric culture identifier, and only its two-letter ISO language
               // code is stored.
               CultureInfo langId = new CultureInfo(Convert.ToInt32(NodeValue("General", "ApplicationLanguage")));
               _inst.ProductLanguage = langId.TwoLetterISOLanguageName;
               _inst.ProductName = NodeValue("General", "ApplicationName");
               _inst.ProductID = Convert.ToUInt16(NodeValue("General", "ID"));
               _inst.ProductVersion = NodeValue("General", "Version");
               _inst.InstallType = (Settings.eInstallType)(Convert.ToUInt16(NodeValue("General", "Installation")));
               // Numeric values beyond DTQ in the enum are mapped to NONE.
               if (_inst.InstallType > Settings.eInstallType.DTQ) _inst.InstallType = Settings.eInstallType.NONE;
               _inst.ServerName = NodeValue("General", "Server");
               _inst.InstallDir = NodeValue("General", "InstallDir");
               // Assumes InstallDir ends with a separator, e.g. "C:\App\" gives "C:\App\Tmp".
               _inst.TempDir = _inst.InstallDir + "Tmp";

               _instProps.DataDir = NodeValue("General", "DataDir");
               _instProps.DokuServDir = NodeValue("General", "DocuServDir");
               _instProps.ClosedDir = NodeValue("General", "ClosedDir");
               _instProps.ChangeArchive = (NodeValue("General", "ChangeArchive") == "1");

               _licenseName = NodeValue("License", "Name");
               _licenseSerial = NodeValue("License", "Serial");
               _licenseKey = NodeValue("License", "Key");
            }
         } catch (Exception) {
            result = false;
         }

         return result;
      }


      /// <summary>
      /// Looks up /PropertyGroup[first attribute = group]/Property[first attribute = name]/Data and
      /// returns its text. Matching uses the first attribute whatever its name, and only the first
      /// match at each level counts. A missing group, property or Data node, or any exception,
      /// gives "".
      /// </summary>
      private string NodeValue(string propertyGroup, string property) {
         XmlNode groupNode = null;
         string value = "";
         try {
            foreach (XmlNode pg in _propertyGroups) {
               // Get the property group
               if (pg.Attributes.Item(0).Value == propertyGroup) {
                  groupNode = pg;
                  break;
               }
            }

            if (groupNode != null) {
               // Iterate the childnodes of the element <PropertyGroup>
               // and search the value of <Property>
               XmlNodeList item_nl = groupNode.SelectNodes("Property");
               foreach (XmlNode item_node in item_nl) {
                  if (item_node.Attributes.Item(0).Value == property) {
                     value = item_node.SelectSingleNode("Data").InnerText;
                     break;
                  }
               }
            }
         } catch (Exception) {
         }
         return value;
      }


      /// <summary>
      /// Loads the stored installation and adopts it only if it is valid. It returns true only when
      /// the resulting _inst is valid and has a nonzero product ID, so a valid stored entry without
      /// a product ID still triggers the warning.
      /// </summary>
      private bool ReadBasicSettings() {
         Settings.Installation inst = Settings.Installation.Load();
         if (inst.Valid) {
            _inst = inst;
         }
         return _inst.Valid && _inst.ProductID != 0;
      }
      #endregion


      private void WriteCOMPermissions() {
         // Client permissions are always written. Server permissions follow only for server or ALL
         // installations, and each result is shown as an Ok or Fail row.
         bool isClientCOMOk = ConfigureInstallation.WriteCOMClientPermissions((Settings.ProductID)_inst.ProductID);
         AddText(DGV_Messages.CLIENT_PERMISSION, BoolToInfoImage(isClientCOMOk));

         if (_isServer) {
            bool isServerCOMOk = ConfigureInstallation.WriteCOMServerPermissions();
            AddText(DGV_Messages.SERVER_PERMISSION, BoolToInfoImage(isServerCOMOk));
         }
      }


      /// <summary>
      /// Builds "&lt;message&gt; - &lt;share name&gt;" with the success or error text, e.g. "... -
      /// CGPACS".
      /// </summary>
      private string SharedFolderMsg(string shareName, bool succeeded) {
         return (!succeeded ? (DGV_Messages.ERROR_SHARED_FOLDER_CREATED + " - " + shareName) : (DGV_Messages.SUCCESS_SHARED_FOLDER_CREATED + " - " + shareName));
      }


      /// <summary>
      /// Runs on the worker thread for a new installation. The steps run in a fixed order: client
      /// and server XML settings, firewall, then for servers the database row, shares, archive ID,
      /// file copies and services, and then shortcuts, shell extension and directory rights. An
      /// exception stops the remaining steps; it is logged here and not reported to the grid.
      /// </summary>
      private void ConfigureNewInstallation() {
         NewInstallation newInst = new NewInstallation(this);
         try {
            newInst.InstallationSettings = this._inst;
            newInst.InstallationProps = this._instProps;


            // DTQ installations skip creating the empty client settings but still initialize them.
            if (this._inst.InstallType != Settings.eInstallType.DTQ) {
               // general settings
               newInst.CreateEmptyClientXmlSettings();
               AddText(DGV_Messages.CLIENT_SETTINGS_CREATED, ImageInfo.Ok);
            }
            newInst.InitClientXmlSettings();
            AddText(DGV_Messages.CLIENT_SETTINGS_INIT, ImageInfo.Ok);

            if (_isServer) {
               // server settings
               newInst.CreateEmptyServerXmlSettings();
               AddText(DGV_Messages.SRV_SETTINGS_CREATED, ImageInfo.Ok);
               newInst.InitServerXmlSettings(this._instProps);
               AddText(DGV_Messages.SRV_SETTINGS_INIT, ImageInfo.Ok);
            }

            //Firewall rules
            bool firewallOn = ConfigureInstallation.WindowsFirewall();
            // The firewall call returns false when the firewall is off, which is reported as
            // information rather than failure.
            if (!firewallOn) {
               AddText(DGV_Messages.FIREWALL_OFF, ImageInfo.Info);
            } else {
               AddText(DGV_Messages.FIREWALL_EXCEPTION_SET, ImageInfo.Ok);
            }

            if (_isServer) {
               // Exceptions from the server-table update are swallowed, so the share creation
               // below still runs.
               try {
                  //Server Table eintragen
                  if (!ConfigureInstallation.UpdateServerTable(_inst, false)) {
                     AddText(DGV_Messages.ERROR_DB_STORED, ImageInfo.Warning);
                  }
               } catch (System.Exception) {
               }

               string name;
               bool success;

               //Shared Ordner anlegen
               AddText(DGV_Messages.CREATE_SHARED_FOLDERS);
               name = "CGPACS";
               success = newInst.CreateSharedFolder(_inst.CommonSharedFolder, name, DGV_Messages.SHARED_FOLDER_DESC_CGPACS);
               AddText(SharedFolderMsg(name, success), BoolToInfoImage(success));

               name = newInst.GetArchiveName() + " Setup";
               success = newInst.CreateSharedFolder(_inst.SetupSharedFolder, name, DGV_Messages.SHARED_FOLDER_DESC_SETUP);
               AddText(SharedFolderMsg(name, success), BoolToInfoImage(success));

               if (_inst.ProductID == (int)Settings.ProductID.Dicom) {
                  name = "DcmSrv";
                  success = newInst.CreateSharedFolder(_inst.InstallDir + @"Server\DcmSrv\", name, DGV_Messages.SHARED_FOLDER_DESC_DICOM);
                  AddText(SharedFolderMsg(name, success), BoolToInfoImage(success));
               }
               // The new archive ID is set only after the shares exist, and only on servers.
               newInst.SetNewArchiveId();
            }

            if (_isServer) {
               //Copy setup files
               AddText(DGV_Messages.COPY_SETUP_FILES);
               bool isOk = newInst.CopySetupFiles();
               if (!isOk) {
                  AddText(DGV_Messages.COPY_ERROR_MSI, ImageInfo.Warning);
                  AddText(newInst.LastError);
               } else {
                  AddText(DGV_Messages.COPY_SUCCESS_MSI, ImageInfo.Ok);
               }

               // For products other than Dicom, both template sets must copy. The && skips the
               // print templates if the Word templates already failed.
               isOk = false;
               if (_inst.ProductID == (int)Settings.ProductID.Dicom) {
                  isOk = newInst.CopyMSWordTemplates();
               } else {
                  isOk = newInst.CopyMSWordTemplates() && newInst.CopyPrintTemplates();
               }
               if (!isOk) {
                  AddText(DGV_Messages.COPY_ERROR_TEMPLATES, ImageInfo.Warning);
                  AddText(newInst.LastError);
               } else {
                  AddText(DGV_Messages.COPY_SUCCESS_TEMPLATES, ImageInfo.Ok);
               }
               // copy demo data
               if (_inst.ProductID == (int)Settings.ProductID.ValvivexPacs) {
                  if (newInst.InstallationProps.HasDemoData) {
                     isOk = newInst.CopyDemoData(_instProps.DokuServDir, _instProps.IsDefaultDB);
                     if (!isOk) {
                        AddText(DGV_Messages.COPY_ERROR_DEMO_DATA, ImageInfo.Warning);
                     } else {
                        AddText(DGV_Messages.COPY_SUCCESS_DEMO_DATA, ImageInfo.Ok);
                     }
                  }
               }

               //Servce-Install und Start
               newInst.ConfigureServices();

               ConfigureInstallation.InstallSPTDDriver();
            }



            //Start-Menu shortcuts setup               
            ConfigureInstallation.CreateLinkToPrinterSetup();
            ConfigureInstallation.CreateLinkToSmartImportSetup();
            newInst.CreateLinkToOfficeEmbeddedReg();
            newInst.CreateLinkToManual();

            //install shell extension to explorer
            string pathDir = Config.Settings.ArchiveFolder.CommonLibs;
            ConfigureInstallation.InstallShellExtension(pathDir);

            ArchiveInstallation.AdjustDirectoryAccessRights(_inst.InstallDir);
         } catch (Exception generalExcp) {
            ArchiveInstallation.WriteLog("Unexpected error occurred in 'ConfigureNewInstallation'.");
            ArchiveInstallation.WriteLog(generalExcp);
         }
      }


      /// <summary>
      /// Runs the update sequence, from the worker for an automated update or synchronously for the
      /// "-upgrade" switch. Settings and file cleanup come first. Server-only steps follow in
      /// order: setup files, backup tool, database backup, server table, folder migration, old
      /// folder removal, services. The link and shell-extension work runs for every installation
      /// type. Nothing here catches exceptions, so a failure stops the remaining steps.
      /// </summary>
      private void ConfigureUpdateInstallation() {
         Update_414 update = new Update_414(_isServer, this);
         update.InstallationSettings = this._inst;
         update.InstallationProps = this._instProps;

         update.ModifySettings();
         AddText(DGV_Messages.SETTINGS_UPDATE, ImageInfo.Ok);

         update.RemoveFilesAndFolders();

         if (_isServer) {
            // update Setup.MSI           
            bool isOk = update.CopySetupFiles();
            if (!isOk) {
               AddText(DGV_Messages.COPY_ERROR_MSI, ImageInfo.Warning);
               AddText(update.LastError);
            } else {
               AddText(DGV_Messages.COPY_SUCCESS_MSI, ImageInfo.Ok);
            }

            update.CopyVALVIVEXArchiveSQLBackupExe();

            // The database is backed up before UpdateServerTable changes it and before the folder
            // list is migrated into it.
            update.BackupDatabase();

            bool isDbOk = ConfigureInstallation.UpdateServerTable(_inst, true);
            if (isDbOk) {
               AddText(DGV_Messages.SUCCESS_DB_UPDATE, ImageInfo.Ok);
            } else {
               AddText(DGV_Messages.ERROR_DB_UPDATE, ImageInfo.Warning);
            }

            update.MigrateFoldersTxtToDB();

            update.RemoveInstallationFolderOld();

            update.ActivateDocumentProcessorService();

            if (_inst.ProductID == (int)Settings.ProductID.Dicom) {
               //Shared Ordner anlegen
               string name = "DcmSrv";
               bool success = update.CreateSharedFolder(_inst.InstallDir + @"Server\DcmSrv", name, DGV_Messages.SHARED_FOLDER_DESC_DICOM);
               AddText(SharedFolderMsg(name, success), success ? ImageInfo.Ok : ImageInfo.Warning);

               // The settings share and the DICOM proxy are configured only if the named Windows
               // service is installed. Otherwise only a log line is written.
               if (Config.WinAPIHelper.ConfigService.IsServiceInstalled("SYSALIN PACS DICOM Master Server")) {
                  string dirPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "SYSALIN\\");
                  name = "SYSALIN";
                  success = update.CreateSharedFolder(dirPath, name, DGV_Messages.SHARED_FOLDER_DESC_SETTINGS);
                  AddText(SharedFolderMsg(name, success), success ? ImageInfo.Ok : ImageInfo.Warning);

                  Update_Mov_516 dicomUpdate = new Update_Mov_516(_isServer, this);
                  dicomUpdate.InstallationSettings = this._inst;
                  dicomUpdate.InstallationProps = this._instProps;
                  dicomUpdate.ConfigureDicomProxy();
               } else {
                  ArchiveInstallation.WriteLog("DICOM Master Server isn't installed.");
               }
            } else if (_inst.ProductID == (int)Settings.ProductID.ValvivexPacs) {
               this.AddText("Konfiguriere DICOM Masterserver...");
               bool isProxyOk = update.ConfigureDicomProxy();
               this.AddText("...ist konfiguriert worden.", isProxyOk ? ImageInfo.Ok : ImageInfo.Warning);
            }

            update.ConfigureServices();

            ConfigureInstallation.InstallSPTDDriver();
         }

         update.EnableSerializePaRemoteCalls();

         update.RemoveLinks48();
         //delete old office installations
         update.DeleteStartmenuDirectoryOffice();
         update.CreateLinkToOfficeEmbeddedReg();

         update.CreateLinkToManual();

         //install shell extension to explorer
         string pathDir = Config.Settings.ArchiveFolder.CommonLibs;
         ConfigureInstallation.InstallShellExtension(pathDir);
         ConfigureInstallation.CreateLinkToPrinterSetup();
         ConfigureInstallation.CreateLinkToSmartImportSetup();

         ArchiveInstallation.WriteLog("Update finished.");
      }


      #region functions to support the background worker


      /// <summary>
      /// Maps a status to its resource bitmap. None and unknown values give null, which makes
      /// InsertMessageInDataGridView show the message text instead of an icon.
      /// </summary>
      private Bitmap GetImage(ImageInfo info) {
         Bitmap bmp;
         switch (info) {
            case ImageInfo.Ok:
               bmp = Properties.Resources.ok;
               break;
            case ImageInfo.Fail:
               bmp = Properties.Resources.fail;
               break;
            case ImageInfo.None:
               bmp = null;
               break;
            case ImageInfo.Info:
               bmp = Properties.Resources.information;
               break;
            case ImageInfo.Warning:
               bmp = Properties.Resources.warning;
               break;
            default:
               bmp = null;
               break;
         }

         return bmp;
      }


      private ImageInfo BoolToInfoImage(bool isOk) {
         return isOk ? ImageInfo.Ok : ImageInfo.Fail;
      }


      /// <summary>
      /// The AddText overloads default the pause to 0 and the icon to None. A pause of -1 updates
      /// only the step label, and a positive pause delays the row by that many milliseconds.
      /// </summary>
      private void AddText(string text) {
         AddText(text, 0, ImageInfo.None);
      }


      private void AddText(string text, ImageInfo info) {
         AddText(text, 0, info);
      }


      private void AddText(string text, int pause) {
         AddText(text, pause, ImageInfo.None);
      }


      /// <summary>
      /// Safe to call from either thread. While the worker runs, the message goes through
      /// ReportProgress and ProgressChanged, which raise it on the UI thread. Otherwise it is
      /// inserted directly. This holds even for calls from the UI thread during the DoEvents loop.
      /// </summary>
      private void AddText(string text, int pause, ImageInfo isOk) {
         if (_isSilent) return;

         MessageInfo info = new MessageInfo(text, isOk, pause);
         if (bgw_setuptasks.IsBusy) {
            // report to _bkwSetupTasks_ProgressChanged
            bgw_setuptasks.ReportProgress(_progressState, info);
         } else {
            // or insert directly into datagrid-view
            InsertMessageInDataGridView(info);
         }
      }


      /// <summary>
      /// Always inserts directly, even while the worker is busy, so it is meant for UI-thread
      /// callers such as ShowInstallationDetails.
      /// </summary>
      private void AddText(string label, string text) {
         if (_isSilent) return;

         MessageInfo info = new MessageInfo(label, text);
         InsertMessageInDataGridView(info);
      }


      /// <summary>
      /// Must run on the UI thread because it touches controls. A negative pause only sets the step
      /// label from the message's InfoLabel and adds no row.
      /// </summary>
      private void InsertMessageInDataGridView(MessageInfo mi) {
         this._progressState++;

         if (mi.Pause < 0) {
            labelProgressStep.Text = mi.InfoLabel;
         } else {
            if (mi.Pause > 0) {
               // Sleeps on the UI thread, so the window does not respond during the pause.
               Thread.Sleep(mi.Pause);
            }

            int i = dataGridViewMessages.Rows.Count;
            // Scrolls so that the first displayed row is three rows above the new one, or the top
            // while there are fewer than four rows. Example: 10 existing rows give new index 10,
            // and row 7 becomes the first displayed.
            int j = (i < 4) ? 0 : i - 3;

            dataGridViewMessages.Rows.Add();
            dataGridViewMessages.Rows[i].Cells[0].Value = mi.InfoLabel;
            dataGridViewMessages.Rows[i].Cells[1].Value = GetImage(mi.InfoImage);

            // With no icon, the image cell is replaced by a text cell holding the message's
            // InfoText. This is how label/value rows show their value.
            if (dataGridViewMessages.Rows[i].Cells[1].Value == null) {
               dataGridViewMessages.Rows[i].Cells[1] = new DataGridViewTextBoxCell();
               dataGridViewMessages.Rows[i].Cells[1].Value = mi.InfoText;
            }

            dataGridViewMessages.FirstDisplayedCell = dataGridViewMessages.Rows[j].Cells[0];
            dataGridViewMessages.Update();
         }
      }


      /// <summary>
      /// Clears all rows before resizing. The second column fills the remaining width with the
      /// given alignment.
      /// </summary>
      private void ConfigureDataGridView(int width, DataGridViewContentAlignment align) {
         dataGridViewMessages.Rows.Clear();
         dataGridViewMessages.Columns[0].MinimumWidth = width;
         dataGridViewMessages.Columns[0].Width = width;
         dataGridViewMessages.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
         dataGridViewMessages.Columns[1].DefaultCellStyle.Alignment = align;
         _isDefView = width != defWidth;
      }


      private void dataGridViewMessages_RowsAdded(object sender, DataGridViewRowsAddedEventArgs e) {
         // Once more than 12 rows exist, the first column is fixed at 441 pixels.
         if (dataGridViewMessages.Rows.Count > 12) {
            dataGridViewMessages.Columns[0].Width = 441;
         }
      }

      #endregion


      #region UI actions

      /// <summary>
      /// Toggles between the message grid and the progress view. The progress bar reappears only
      /// while it is still enabled, i.e. before the automated run has finished. The Next button is
      /// shown only in the progress view.
      /// </summary>
      private void buttonDetails_Click(object sender, EventArgs e) {
         bool enabled = !dataGridViewMessages.Visible;

         // sync visiblty of additional controls
         labelProgressBar.Visible = !enabled;
         labelProgressStep.Visible = !enabled;
         progressBarConfig.Visible = (!enabled && progressBarConfig.Enabled);
         labelDataGrid.Visible = enabled;
         dataGridViewMessages.Visible = enabled;
         buttonNext.Visible = !enabled;
         buttonNext.Enabled = !enabled;

         buttonDetails.Image = enabled ? Properties.Resources.minimize : Properties.Resources.view;
      }


      private void buttonNext_Click(object sender, EventArgs e) {
         Close();
      }


      private void tsmiChangePort_Click(object sender, EventArgs e) {
         Opacity = 0.65;
         InputPort input = new InputPort();
         input.ShowDialog();
         Opacity = 1;
      }


      /// <summary>
      /// Writes all firewall entries only when ConfigureFirewall reports a connection. Otherwise it
      /// reports the firewall as off.
      /// </summary>
      private void tsmiAddExceptions_Click(object sender, EventArgs e) {
         using (Firewall.ConfigureFirewall cf = new Firewall.ConfigureFirewall()) {
            if (cf.IsConnected) {
               cf.SetAllFirewallEntries();
               AddText(DGV_Messages.FIREWALL_EXCEPTION_SET, ImageInfo.Ok);
            } else {
               AddText(DGV_Messages.FIREWALL_OFF, ImageInfo.Info);
            }
         }
      }


      private void tsmiCleanExceptions_Click(object sender, EventArgs e) {
         using (Firewall.ConfigureFirewall cf = new Firewall.ConfigureFirewall()) {
            if (cf.IsConnected) {
               cf.RemoveAllFirewallEntries();
               AddText(DGV_Messages.FIREWALL_EXCEPTION_CLEANED, ImageInfo.Ok);
            } else {
               AddText(DGV_Messages.FIREWALL_OFF, ImageInfo.Info);
            }
         }
      }


      private void tsButtonClose_Click(object sender, EventArgs e) {
         Close();
      }


      /// <summary>
      /// After confirmation, the settings are recreated. Then the database connection strings are
      /// rebuilt from the SQL Server config file and then from the Oracle config file. Each block
      /// runs only if its file is valid and finalized. Both can run, and the Oracle block
      /// overwrites the three connection strings and the login it shares.
      /// </summary>
      private void tsmiCreateNew_Click(object sender, EventArgs e) {
         DialogResult result = MessageBox.Show(UserMessages.RECREATE_SETTINGS, this.Text, MessageBoxButtons.YesNo, MessageBoxIcon.Asterisk);
         if (result == DialogResult.Yes) {
            ConfigureInstallation.RecreateSettings(_inst, _instProps);
            //MSSQL:
            Settings.MsSqlConfigFile mssqlconfig = Settings.MsSqlConfigFile.Load();
            Settings.DBServer dbsettings = Settings.DBServer.Load();
            if (mssqlconfig.Valid && mssqlconfig.IsFinalized) {
               dbsettings.DBConnectionString = mssqlconfig.MsSqlConStr;
               dbsettings.DBLogin = mssqlconfig.MsSqlUserToken;
               // The cache and temp connection strings are copies of the main one with only
               // Initial Catalog replaced.
               System.Data.Common.DbConnectionStringBuilder csbMsSql = new System.Data.Common.DbConnectionStringBuilder { ConnectionString = mssqlconfig.MsSqlConStr };

               csbMsSql["Initial Catalog"] = "ValvivexArchiveCache";
               dbsettings.CacheDBConnectionString = csbMsSql.ConnectionString;

               csbMsSql["Initial Catalog"] = "ValvivexArchiveTemp";
               dbsettings.TempDBConnectionString = csbMsSql.ConnectionString;

               dbsettings.Save();
            }
            //Oracle
            Settings.OracleConfigFile orasettings = Settings.OracleConfigFile.Load();
            if (orasettings.Valid && orasettings.IsFinalized) {
               //extracts the password from the connection string
               string orapass;
               // Each call returns the password separately. orapass keeps the value from the last
               // call, the main archive login, and only that one is stored in DBLogin.
               dbsettings.CacheDBConnectionString = this.GetConnectionString(orasettings.OracleConStr, Settings.OracleConfigFile.SimpleDecodeString(orasettings.OracleUserTokenValvivexArchiveCache), out orapass);
               dbsettings.TempDBConnectionString = this.GetConnectionString(orasettings.OracleConStr, Settings.OracleConfigFile.SimpleDecodeString(orasettings.OracleUserTokenValvivexArchiveTemp), out orapass);
               dbsettings.DBConnectionString = this.GetConnectionString(orasettings.OracleConStr, Settings.OracleConfigFile.SimpleDecodeString(orasettings.OracleUserTokenValvivexArchive), out orapass);
               dbsettings.DBLogin = Settings.OracleConfigFile.SimpleEncodeString(string.Format("password={0};", orapass));

               dbsettings.Save();
            }
         }
      }

      /// <summary>
      /// Joins the base string and the login part, then removes the password key (keys are matched
      /// case-insensitively by the builder) and returns it separately. Example: "Data Source=db"
      /// plus "User Id=u;Password=p" returns a string with Data Source and User Id, and password
      /// "p". Without a password key, the password is "".
      /// </summary>
      private string GetConnectionString(string connStr, string login, out string password) {
         System.Data.Common.DbConnectionStringBuilder csb = new System.Data.Common.DbConnectionStringBuilder();
         csb.ConnectionString = connStr + ";" + login;
         object tempval;
         bool hasPassword = csb.TryGetValue("password", out tempval);
         csb.Remove("password");
         password = hasPassword ? ((string)tempval) : "";
         return csb.ConnectionString;
      }

      /// <summary>
      /// Only an OK result adopts the dialog's installation and updates the server table, shortcuts
      /// and registry value. The details view is refreshed in both cases.
      /// </summary>
      private void tsmiChangeServer_Click(object sender, EventArgs e) {
         ChangeServer cs = new ChangeServer();
         if (cs.ShowDialog(_inst) == DialogResult.OK) {
            this._inst = cs.inst;

            ConfigureInstallation.UpdateServerTable(_inst, true);

            //Verknüpfungen im Startmenü neu anlegen
            ConfigureInstallation.CreateLinkToPrinterSetup();
            ConfigureInstallation.CreateLinkToSmartImportSetup();

            //ServerName in der Registry umschreiben
            try {
               using (RegistryKey rk = Registry.LocalMachine.OpenSubKey(@"Software\SYSALIN\PACS", true)) {
                  // Registry value names are case-insensitive, so "Servername" here is the same
                  // value that the "-repair" switch writes as "ServerName".
                  rk.SetValue("Servername", this._inst.ServerName);
               }
            } catch (Exception) { }

         }

         ShowInstallationDetails();
      }


      private void tsmiVDDS_Click(object sender, EventArgs e) {
         VDDS vdds = new VDDS();
         vdds.SetupVDDSMedia();
      }


      /// <summary>
      /// Discards in-memory changes by reloading the stored installation, and switches back from
      /// the data-source grid to the details.
      /// </summary>
      private void tsmiReloadSettings_Click(object sender, EventArgs e) {
         dataGridViewMessages.Visible = true;
         dgwDataSources.Visible = false;
         _inst = Settings.Installation.Load();
         ShowInstallationDetails();
      }


      private void tsmiShowDataSources_Click(object sender, EventArgs e) {
         ShowDatasources();
      }


      /// <summary>
      /// Runs msiexec on the first .msi found in the Setup folder and blocks until it exits. With
      /// no .msi there, msi[0] throws. The two Windows services are then registered, and the grid
      /// is reset to its default column width before the permission rows are added.
      /// </summary>
      private void tsmiReinstallServices_Click(object sender, EventArgs e) {
         DirectoryInfo dirInfoSetupDir = new DirectoryInfo(_inst.InstallDir + @"Setup");
         FileInfo[] msi = dirInfoSetupDir.GetFiles("*.msi");

         ProcessStartInfo infoMSIExec = new ProcessStartInfo();
         infoMSIExec.FileName = "msiexec.exe";
         infoMSIExec.Arguments = "/focmus \"" + msi[0].FullName + "\"";
         Process msiexec = Process.Start(infoMSIExec);
         msiexec.WaitForExit();

         Config.WinAPIHelper.ConfigService.InstallService("SYSALIN PACS Database Server", "Central service to archive and distribute documents.", _inst.InstallDir + @"Server\DBSrv\DBSrv.exe");
         Config.WinAPIHelper.ConfigService.InstallService("SYSALIN PACS Document Server", "Central database and information server for the archive.", _inst.InstallDir + @"Server\DocSrv\DocSrv.exe");

         ConfigureDataGridView(defWidth, DataGridViewContentAlignment.MiddleCenter);
         WriteCOMPermissions();

         using (RegistryKey cgkey = Registry.LocalMachine.OpenSubKey(@"Software\SYSALIN\PACS", true)) {
            // Points clients at this machine. This matches the rule that the menu item is enabled
            // only when ServerName equals the machine name. Without the key there is nothing to
            // point.
            cgkey?.SetValue("Servername", Environment.MachineName, RegistryValueKind.String);
         }
      }


      /// <summary>
      /// This item has no CheckOnClick, so the click toggles it by hand. The change then fires
      /// CheckedChanged, which saves it.
      /// </summary>
      private void tsmiPrintPreview_Click(object sender, EventArgs e) {
         tsmiPrintPreview.Checked = !tsmiPrintPreview.Checked;
      }


      private void tsmiLoadThumbnails_Click(object sender, EventArgs e) {
         tsmiLoadThumbnails.Checked = !tsmiLoadThumbnails.Checked;
      }


      private void tsmiShow_Click(object sender, EventArgs e) {
         tsmiShow.Checked = !tsmiShow.Checked;
      }


      /// <summary>
      /// Every CheckedChanged handler of this kind loads the client settings fresh, changes one
      /// property and saves, so it also runs when SetClientSettings sets the initial state.
      /// </summary>
      private void tsmiPrintPreview_CheckedChanged(object sender, EventArgs e) {
         Settings.Client clientSettings = Settings.Client.Load();
         clientSettings.IsPrintPreviewActive = tsmiPrintPreview.Checked;
         clientSettings.Save();
      }


      private void tsmiLoadThumbnails_CheckedChanged(object sender, EventArgs e) {
         Settings.Client clientSettings = Settings.Client.Load();
         clientSettings.LoadThumbnails = tsmiLoadThumbnails.Checked;
         clientSettings.Save();
      }


      private void tsmiShow_CheckedChanged(object sender, EventArgs e) {
         Settings.Client clientSettings = Settings.Client.Load();
         clientSettings.ShowPageItems = tsmiShow.Checked;
         clientSettings.Save();
      }


      /// <summary>
      /// Only the item becoming checked writes the registry. Unchecking is ignored, so each colour
      /// choice is written once. A missing key makes OpenSubKey return null, and the resulting
      /// exception is swallowed.
      /// </summary>
      private void tsmiGrey_CheckedChanged(object sender, EventArgs e) {
         if (tsmiGrey.Checked) {
            try {
               RegistryKey rkLocalMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
               RegistryKey rkPrinter = rkLocalMachine.OpenSubKey(@"SOFTWARE\SYSALIN\VALVIVEX Archive Printer\Converter\TIFF", true);
               rkPrinter.SetValue("Grayscale", 0);
               rkPrinter.SetValue("Bits per pixel", 1);
               rkPrinter.Close();
               rkLocalMachine.Close();
            } catch (Exception) { }
         }
      }


      private void tsmiColour_CheckedChanged(object sender, EventArgs e) {
         if (tsmiColour.Checked) {
            try {
               RegistryKey rkLocalMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
               RegistryKey rkPrinter = rkLocalMachine.OpenSubKey(@"SOFTWARE\SYSALIN\VALVIVEX Archive Printer\Converter\TIFF", true);
               rkPrinter.SetValue("Grayscale", 0);
               rkPrinter.SetValue("Bits per pixel", 24);
               rkPrinter.Close();
               rkLocalMachine.Close();
            } catch (Exception) { }
         }
      }


      private void tsmiGreyscales_CheckedChanged(object sender, EventArgs e) {
         if (tsmiGreyscales.Checked) {
            try {
               RegistryKey rkLocalMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);
               RegistryKey rkPrinter = rkLocalMachine.OpenSubKey(@"SOFTWARE\SYSALIN\VALVIVEX Archive Printer\Converter\TIFF", true);
               rkPrinter.SetValue("Grayscale", 1);
               rkPrinter.SetValue("Bits per pixel", 8);
               rkPrinter.Close();
               rkLocalMachine.Close();
            } catch (Exception) { }
         }
      }


      /// <summary>
      /// Checks this item, also when it is checked already, and clears the two grey items. This
      /// item's own CheckedChanged runs first.
      /// </summary>
      private void tsmiColour_Click(object sender, EventArgs e) {
         tsmiColour.Checked = true;
         tsmiGrey.Checked = !tsmiColour.Checked;
         tsmiGreyscales.Checked = !tsmiColour.Checked;
      }


      /// <summary>
      /// Makes grey the only checked depth. Its own CheckedChanged writes 1 bit per pixel; the two
      /// items being cleared write nothing.
      /// </summary>
      private void tsmiGrey_Click(object sender, EventArgs e) {
         tsmiGrey.Checked = true;
         tsmiColour.Checked = !tsmiGrey.Checked;
         tsmiGreyscales.Checked = !tsmiGrey.Checked;
      }


      /// <summary>
      /// Makes greyscale the only checked depth. Its CheckedChanged writes 8 bits per pixel with
      /// grayscale on.
      /// </summary>
      private void tsmiGreyscales_Click(object sender, EventArgs e) {
         tsmiGreyscales.Checked = true;
         tsmiGrey.Checked = !tsmiGreyscales.Checked;
         tsmiColour.Checked = !tsmiGreyscales.Checked;
      }


      /// <summary>
      /// Uses CheckOnClick from the designer, so no Click handler is needed; the toggle alone fires
      /// this save.
      /// </summary>
      private void tsmiImportEmailFromOutlook_CheckedChanged(object sender, EventArgs e) {
         Config.Settings.Client client = Config.Settings.Client.Load();
         client.UseOutlookImport = tsmiImportEmailFromOutlook.Checked;
         client.Save();
      }


      private void tsmiQuickArchiveSerial_CheckedChanged(object sender, EventArgs e) {
         Config.Settings.Client client = Config.Settings.Client.Load();
         client.UseQuickArchiveSerial = tsmiQuickArchiveSerial.Checked;
         client.Save();
      }

      private void tsmiShowQuickarchivDlg_CheckedChanged(object sender, EventArgs e) {
         Config.Settings.Client client = Config.Settings.Client.Load();
         client.UseQuickArchiveRecordDlg = tsmiShowQuickarchivDlg.Checked;
         client.Save();
      }


      private void tsmiAdministrationDefaultFolder_Click(object sender, EventArgs e) {
         EditDefaultFolder editDefaultFolder = new EditDefaultFolder();
         editDefaultFolder.ShowDialog();
      }


      /// <summary>
      /// Saves the same setting that tsmiSierraDithering_CheckedChanged saves, so a click leads to
      /// two saves of one value.
      /// </summary>
      private void tsmiSierraDithering_Click(object sender, EventArgs e) {
         Config.Settings.Client client = Config.Settings.Client.Load();
         client.UseSierraDithering = tsmiSierraDithering.Checked;
         client.Save();
      }


      private void tsmiSierraDithering_CheckedChanged(object sender, EventArgs e) {
         Config.Settings.Client client = Config.Settings.Client.Load();
         client.UseSierraDithering = tsmiSierraDithering.Checked;
         client.Save();
      }


      private void tsmiDefineDcomUser_Click(object sender, EventArgs e) {
         // The DCOM user dialog is offered only for ALL installations; for other types the click
         // does nothing.
         if (this._inst.InstallType != Settings.eInstallType.ALL) return;

         DcomUserConfig dcomUserConfig = new DcomUserConfig();
         dcomUserConfig.ShowDialog();
      }
      #endregion

      #region background worker to setup everything


      /// <summary>
      /// Exceptions are logged and shown as a failed step, so RunWorkerCompleted always runs and
      /// the automated run finishes.
      /// </summary>
      private void bgw_setuptasks_DoWork(object sender, DoWorkEventArgs e) {
         try {
            if (_instProps.IsUpdate == 0) {
               ConfigureNewInstallation();
            } else {
               ConfigureUpdateInstallation();
            }
         } catch (Exception ex) {
            ArchiveInstallation.WriteLog(ex);
            AddText(ex.Message, ImageInfo.Fail);
         }
      }


      /// <summary>
      /// Raised on the UI thread, so the message can be inserted into the grid safely. The progress
      /// percentage is not used.
      /// </summary>
      private void bgw_setuptasks_ProgressChanged(object sender, ProgressChangedEventArgs e) {
         MessageInfo info = (MessageInfo)e.UserState;
         InsertMessageInDataGridView(info);
      }


      private void bgw_setuptasks_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e) {
         // The worker is no longer busy here, so this goes straight to InsertMessageInDataGridView
         // and only updates the step label.
         AddText("", -1);
         //Show  license agreement settings dialog 
         if (_instProps.IsUpdate == 0 && _isServer) {
            Config.EditLicense.LicenseView license = new Config.EditLicense.LicenseView();
            // call automated before dialogs are shown.
            if (!_isSilent) {
               license.ShowDialogAsEmbedded();
            } else {
               license.SetLicense(_licenseName, _licenseSerial, _licenseKey);
            }

            Config.DicomSettings.DicomSettingsView settings = new Config.DicomSettings.DicomSettingsView();
            settings.ShowDialogAsEmbedded();
         }

         //Fax specific settings 
         if (_instProps.IsUpdate == 0 && _inst.InstallType == Settings.eInstallType.DTQ) {
            Config.FaxSettings.FaxSettingsView fax = new Config.FaxSettings.FaxSettingsView();
            fax.ShowAsEmbedded();
         }


         // Blocks the UI thread for one second before the Shown handler continues with the final
         // view.
         System.Threading.Thread.Sleep(1000);
      }
      #endregion

      /// <summary>
      /// Shows progress text in the step label without adding a row. From the worker thread it is
      /// routed through ReportProgress like any other message.
      /// </summary>
      public void UpdateProgressLabel(string copiedSize) {
         AddText(copiedSize, -1, ImageInfo.None);
      }
   }
}
