using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CGPACS_DBSrv;
using Config.DicomSettings;
using Config.EditLicense;
using Config.Settings;
using Config.Setup;
using Config.WinAPIHelper;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
  /// <summary>
  /// The setup as the installer leaves it: setup_config.xml of a server installation in the
  /// installation folder of a test archive, and the registry keys the program opens.
  /// </summary>
  public sealed class SetupInstallation : IDisposable
  {
    /// <summary>
    /// The converter key is shared with the colour-mode tests, which read its "Bits per pixel" and
    /// "Grayscale" values.
    /// </summary>
    public const string Converter = @"SOFTWARE\SYSALIN\VALVIVEX Archive Printer\Converter\TIFF";
    /// <summary>
    /// Machine.Settings ends in a backslash, so TrimEnd is needed for GetDirectoryName to return
    /// the parent folder. For example "C:\ProgramData\SYSALIN\Archive\Configuration\" gives
    /// "C:\ProgramData\SYSALIN\Archive\setup_config.xml"; without TrimEnd the file would land
    /// inside Configuration.
    /// </summary>
    private static readonly string ConfigFile = Path.Combine(Path.GetDirectoryName(Machine.Settings.TrimEnd('\\')), "setup_config.xml");
    /// <summary>
    /// Field initializers run before the constructor body, so these files are set aside, and
    /// Machine.Prepare has run, before the TestArchive is made. The setup therefore starts without
    /// them, and Dispose restores them.
    /// </summary>
    private readonly SettingsFiles _files = new SettingsFiles("settings_mssql.xml", "settings_oracle.xml", "settings_firewall.xml", "settings_dicomserver.xml",
      "settings_datasource.xml", "settings_video_tpl.xml", "settings_scanner_tpl.xml", "settings_footswitch.xml", "settings_faxserver.xml",
      "settings_dicomviewer.xml", "settings_medicaldisk.xml", "settings_documentserver.xml", "settings_inboxoptimizer.xml");

    /// <summary>
    /// The parameters end up in setup_config.xml: type as Installation, update as Update, demoData
    /// as 0 or 1, and the product as its numeric ID.
    /// </summary>
    public SetupInstallation(eInstallType type = eInstallType.ALL, int update = 0, bool demoData = false, ProductID product = ProductID.ValvivexPacs)
    {
      // The archive is made with print preview off, which the client-options test relies on when
      // its first click turns preview on.
      Archive = new TestArchive(product, false, type);
      // This follows the SettingsFiles rule: a .testbackup that is already there is the machine's
      // own file from an aborted run, so the file beside it is deleted and the backup is kept.
      if (File.Exists(ConfigFile + ".testbackup")) File.Delete(ConfigFile);
      else if (File.Exists(ConfigFile)) File.Move(ConfigFile, ConfigFile + ".testbackup");
      File.WriteAllText(ConfigFile, string.Format(
        "<Setup><PropertyGroup Name=\"General\">{0}</PropertyGroup><PropertyGroup Name=\"License\">{1}</PropertyGroup></Setup>",
        Properties("SourceDir", Archive.Dir + "Media/", "Update", update, "DBType", 1, "DemoData", demoData ? 1 : 0, "ApplicationLanguage", 1031,
          "ApplicationName", "VALVIVEX Archive", "ID", (int)product, "Version", "5.5.0.21198", "Installation", (int)type, "Server", Environment.MachineName,
          "InstallDir", Archive.Dir, "DataDir", Archive.Dir + "Data/", "DocuServDir", Archive.Dir + "DokuServ/", "ClosedDir", Archive.Dir + "Closed/", "ChangeArchive", 0),
        Properties("Name", "Praxis", "Serial", "1", "Key", "2")));
      // Creates the key empty and closes it at once, since no value is set on it here.
      Registry.LocalMachine.CreateSubKey(@"SOFTWARE\SYSALIN\PACS").Close();
      // 1269 is the old port the port dialog must show, and the value that stays stored when a new
      // port is refused.
      Registry.LocalMachine.CreateSubKey(@"Software\CG\PACS").SetValue("TracerPort", 1269);
      // 24 bits per pixel is the colour mode the printer tests start from.
      Registry.LocalMachine.CreateSubKey(Converter).SetValue("Bits per pixel", 24);
    }

    public TestArchive Archive { get; private set; }

    /// <summary>
    /// Takes alternating names and values. For example ("Update", 0) gives &lt;Property
    /// Name="Update"&gt;&lt;Data&gt;0&lt;/Data&gt;&lt;/Property&gt;. An odd count would index past
    /// the end of pairs.
    /// </summary>
    private static string Properties(params object[] pairs)
    {
      string xml = "";
      for (int i = 0; i < pairs.Length; i += 2) xml += string.Format("<Property Name=\"{0}\"><Data>{1}</Data></Property>", pairs[i], pairs[i + 1]);
      return xml;
    }

    /// <summary>
    /// The main form after its start, with the messages it showed.
    /// </summary>
    public FormMain Start(out List<string> messages)
    {
      FormMain form = new FormMain();
      // The boxes are made on this thread before Show, so any message box the start shows is
      // answered with OK and its text kept.
      using (MessageBoxes boxes = new MessageBoxes())
      {
        form.Show();
        // The list stays usable after the using block ends; disposing only stops the timer.
        messages = boxes.Shown;
      }
      return form;
    }

    public void Dispose()
    {
      // The written file goes first so that the backup can move back to its name.
      File.Delete(ConfigFile);
      if (File.Exists(ConfigFile + ".testbackup")) File.Move(ConfigFile + ".testbackup", ConfigFile);
      // The archive is disposed last because its Dispose puts the registry back and deletes the
      // archive folder, after the setup files are restored.
      _files.Dispose();
      Archive.Dispose();
    }
  }

  public sealed class SetupTests : IDisposable
  {
    private readonly SetupInstallation _setup = new SetupInstallation();
    /// <summary>
    /// Stays null until _form is first read, so a test that never opens the form also skips the
    /// dispose in OnOwnThread.
    /// </summary>
    private FormMain _started;
    private List<string> _messages;

    /// <summary>
    /// The main form after its start, made on the thread of the test that uses it.
    /// </summary>
    private FormMain _form
    {
      // The form is created on whichever thread reads it first, which is the test's own thread
      // inside OnOwnThread. _messages is filled only by that first read.
      get { return _started ?? (_started = _setup.Start(out _messages)); }
    }

    public void Dispose()
    {
      // The form is not disposed here; OnOwnThread disposes it on the thread that owns its window.
      _setup.Dispose();
    }

    /// <summary>
    /// Runs the test on a thread of its own, where its forms live and end, so that no window
    /// message of one test reaches the next.
    /// </summary>
    private void OnOwnThread(Action test)
    {
      Machine.OnOwnThread(() =>
      {
        try
        {
          test();
        }
        finally
        {
          // Runs in finally, so a failing assertion still closes the form before the thread ends.
          _started?.Dispose();
        }
      });
    }

    /// <summary>
    /// Clicks the menu item through its handler, answering the dialogs it opens.
    /// </summary>
    private List<string> Menu(string handler, MessageBoxes answers = null)
    {
      // Without given answers, message boxes are answered Yes. Given answers keep their own
      // default of OK for message boxes.
      using (MessageBoxes boxes = answers ?? new MessageBoxes(DialogResult.Yes))
      {
        // Passes the form as sender and empty event args, the two arguments the designer wiring
        // hands a click handler. The first read of _form here also starts the form.
        Private.Call(_form, handler, _form, EventArgs.Empty);
        return boxes.Shown;
      }
    }

    private List<string> Rows()
    {
      // Joins the first two cells with "|", for example "Server:|" followed by the machine name.
      return Private.Get<DataGridView>(_form, "dataGridViewMessages").Rows.Cast<DataGridViewRow>()
        .Select(r => r.Cells[0].Value + "|" + r.Cells[1].Value).ToList();
    }

    [Fact]
    public void TheStartShowsTheInstallation()
    {
      OnOwnThread(() =>
      {
        Assert.NotNull(_form);
        Assert.Empty(_messages);
        // These are the seven rows the start lists. The shared folder is TestArchive's
        // CommonSharedFolder, and "Ja" reflects Update=0.
        Assert.Equal(new[] { "Produkt:|VALVIVEX Archive", "Version:|5.5.0.21198", "Neuinstallation:|Ja", "Installationsart:|ALL",
          "Installationsordner:|" + _setup.Archive.Dir, "Freigabeordner:|" + _setup.Archive.Dir + "CGPACS/", "Server:|" + Environment.MachineName }, Rows());
      });
    }

    [Fact]
    public void CreateNewSettingsWritesTheConnectionStringsOfTheDatabaseConfigurations()
    {
      OnOwnThread(() =>
      {
        // A finalized MSSQL configuration: Create New keeps its catalog as is and derives the
        // cache and temp catalogs by appending "Cache" and "Temp". The case of those suffixes is
        // not checked.
        new MsSqlConfigFile { IsFinalized = true, MsSqlConStr = "Provider=SQLOLEDB;Data Source=SRV;Initial Catalog=ValvivexArchive", MsSqlUserToken = "token" }.Save();
        Menu("tsmiCreateNew_Click");
        DBServer db = DBServer.Load();
        Assert.Equal("Provider=SQLOLEDB;Data Source=SRV;Initial Catalog=ValvivexArchive", db.DBConnectionString);
        Assert.Equal("Provider=SQLOLEDB;Data Source=SRV;Initial Catalog=ValvivexArchiveCache", db.CacheDBConnectionString, ignoreCase: true);
        Assert.Equal("Provider=SQLOLEDB;Data Source=SRV;Initial Catalog=ValvivexArchiveTemp", db.TempDBConnectionString, ignoreCase: true);
        Assert.Equal("token", db.DBLogin);
        Assert.True(File.Exists(SettingsFiles.Path("settings_client.xml")));

        // For Oracle, the User ID of each encoded token moves into its connection string, and only
        // the password of the main token stays in DBLogin, encoded again.
        new OracleConfigFile
        {
          IsFinalized = true, OracleConStr = "Provider=OraOLEDB.Oracle;Data Source=ORA",
          OracleUserTokenValvivexArchive = OracleConfigFile.SimpleEncodeString("User ID=archive;Password=geheim"),
          OracleUserTokenValvivexArchiveCache = OracleConfigFile.SimpleEncodeString("User ID=cache;Password=c"),
          OracleUserTokenValvivexArchiveTemp = OracleConfigFile.SimpleEncodeString("User ID=temp")
        }.Save();
        Menu("tsmiCreateNew_Click");
        db = DBServer.Load();
        Assert.Equal("Provider=OraOLEDB.Oracle;Data Source=ORA;User ID=archive", db.DBConnectionString, ignoreCase: true);
        Assert.Equal("Provider=OraOLEDB.Oracle;Data Source=ORA;User ID=cache", db.CacheDBConnectionString, ignoreCase: true);
        Assert.Equal("Provider=OraOLEDB.Oracle;Data Source=ORA;User ID=temp", db.TempDBConnectionString, ignoreCase: true);
        Assert.Equal("password=geheim;", OracleConfigFile.SimpleDecodeString(db.DBLogin));
      });
    }

    [Fact]
    public void ReinstallServerServicesRepairsThePackageAndRegistersTheServerServices()
    {
      OnOwnThread(() =>
      {
        // Archive.msi goes into the Setup folder, which TestArchive names as the setup shared
        // folder; an empty file is enough for the handler to find the package.
        Directory.CreateDirectory(_setup.Archive.Dir + "Setup");
        File.WriteAllText(_setup.Archive.Dir + "Setup/Archive.msi", "");
        try
        {
          Menu("tsmiReinstallServices_Click");
          Assert.True(ConfigService.IsServiceInstalled("SYSALIN PACS Database Server"));
          Assert.True(ConfigService.IsServiceInstalled("SYSALIN PACS Document Server"));
          Assert.Equal(Environment.MachineName, RegEdit.RegValue(@"SOFTWARE\SYSALIN\PACS", "Servername"));
        }
        finally
        {
          // The services are removed even on failure, so later tests and runs do not find them
          // installed.
          ConfigService.RemoveService("SYSALIN PACS Database Server");
          ConfigService.RemoveService("SYSALIN PACS Document Server");
        }
      });
    }

    /// <summary>
    /// "2000" is stored without a message. "1023" is refused with the range message and 1269 stays
    /// stored. An empty text gives the save failure and also leaves 1269.
    /// </summary>
    [Theory]
    [InlineData("2000", 2000, null)]
    [InlineData("1023", 1269, "Geben Sie den Listenport bitte in den Grenzen von 1 - 65535 an.")]
    [InlineData("", 1269, "Listener Port konnte nicht gespeichert werden.")]
    public void TheTracerPortIsChangedWithinItsRange(string port, int stored, string message)
    {
      OnOwnThread(() =>
      {
        bool[] dropped = null;
        List<string> shown = Menu("tsmiChangePort_Click", new MessageBoxes().Answer<InputPort>(dialog =>
        {
          Assert.Equal("1269", Private.Get<TextBox>(dialog, "textBoxOldPort").Text);
          // For each modifier, sends Home and then the 2 key down, then the key press: '2' without
          // Shift and '"' with Shift. It records whether the dialog marked the press as handled.
          dropped = new[] { Keys.None, Keys.Shift }.Select(modifier =>
          {
            Private.Call(dialog, "textBoxNewPort_KeyDown", null, new KeyEventArgs(Keys.Home | modifier));
            Private.Call(dialog, "textBoxNewPort_KeyDown", null, new KeyEventArgs(Keys.D2 | modifier));
            KeyPressEventArgs press = new KeyPressEventArgs(modifier == Keys.None ? '2' : '"');
            Private.Call(dialog, "textBoxNewPort_KeyPress", null, press);
            return press.Handled;
          }).ToArray();
          Private.Get<TextBox>(dialog, "textBoxNewPort").Text = port;
          Private.Click(Private.Get<Button>(dialog, "buttonOK"));
          // A refused port can leave the dialog open, so it is closed here for Menu to return.
          if (dialog.Visible) dialog.Close();
        }));
        Assert.Equal(stored, RegEdit.RegValueAsInt(@"Software\CG\PACS", "TracerPort"));
        Assert.Equal(message == null ? new string[0] : new[] { message }, shown);
        // A digit typed after Home reaches the box; one typed with Shift does not.
        Assert.Equal(new[] { false, true }, dropped);
      });
    }

    [Fact]
    public void FirewallExceptionsAreAddedAndCleaned()
    {
      OnOwnThread(() =>
      {
        WindowsFirewall settings = new WindowsFirewall();
        settings.Apps.Add(new FirewallApp { Name = "Archiv-Test", Path = @"C:\App\Client\PraxisArchiv.exe" });
        settings.Save();
        const string rules = @"SYSTEM\CurrentControlSet\Services\SharedAccess\Parameters\FirewallPolicy\FirewallRules";
        Menu("tsmiAddExceptions_Click");
        // The rule is stored under a value named after the app, and its text carries App= with the
        // program's path.
        using (RegistryKey key = Registry.LocalMachine.OpenSubKey(rules)) Assert.Contains(@"App=C:\App\Client\PraxisArchiv.exe", (string)key.GetValue("Archiv-Test"));
        Menu("tsmiCleanExceptions_Click");
        using (RegistryKey key = Registry.LocalMachine.OpenSubKey(rules)) Assert.Null(key.GetValue("Archiv-Test"));
        // Skip(7) passes the seven installation rows the start lists, leaving the two rows that
        // the handlers added.
        Assert.Equal(new[] { "Firewall Exception wurde hinzugefügt", "Eventuell vorhandene Exceptions von Firewall wurden entfernt" }, Rows().Skip(7).Select(r => r.Split('|')[0]));
      });
    }

    [Fact]
    public void ChangeServerMovesTheInstallationAndTheServerTable()
    {
      OnOwnThread(() =>
      {
        // The ChangeServer dialog gets the new name and is accepted through its AcceptButton.
        Menu("tsmiChangeServer_Click", new MessageBoxes().Answer<ChangeServer>(dialog =>
        {
          Private.Get<TextBox>(dialog, "textBoxServer").Text = "NEUSERVER";
          Private.Click(dialog.AcceptButton);
        }));
        Installation inst = Installation.Load();
        Assert.Equal("NEUSERVER", inst.ServerName);
        Assert.Equal("NEUSERVER", inst.DBSrvName);
        Assert.Equal("NEUSERVER", RegEdit.RegValue(@"SOFTWARE\SYSALIN\PACS", "Servername"));
        IArchiveSystemConfig config = new CDBServerClass();
        config.PassId(1);
        // ServerName(0) returns an object that holds a string array; it must list only the new
        // name.
        Assert.Equal(new[] { "NEUSERVER" }, (string[])config.ServerName(0));
        Assert.Contains("Server:|NEUSERVER", Rows());
      });
    }

    [Fact]
    public void TheDcomUserBecomesTheLogonOfTheServerServices()
    {
      OnOwnThread(() =>
      {
        // Each service is installed beforehand so that the dialog has services whose logon it can
        // change.
        foreach (string service in DcomUserConfig.Services) ConfigService.InstallService(service, "", @"C:\App\Server.exe");
        try
        {
          Menu("tsmiDefineDcomUser_Click", new MessageBoxes().Answer<DcomUserConfig>(dialog =>
          {
            // The boxes are taken in the order of Controls: the first gets the user name, the next
            // two the same password.
            TextBox[] boxes = dialog.Controls.OfType<TextBox>().ToArray();
            boxes[0].Text = "dcomuser";
            boxes[1].Text = boxes[2].Text = "geheim";
            Private.Click(dialog.AcceptButton);
          }));
          string account;
          Assert.True(ConfigService.ServiceRunningWith(DcomUserConfig.Services[1], out account));
          // A local account comes back with the ".\" prefix.
          Assert.Equal(@".\dcomuser", account);
        }
        finally
        {
          foreach (string service in DcomUserConfig.Services) ConfigService.RemoveService(service);
        }
      });
    }

    [Fact]
    public void DataSourcesAreShownWithTheirTypesOrTheDtqIsMissing()
    {
      OnOwnThread(() =>
      {
        // Before the DTQ tables exist, the handler asks to install the DTQ client, and Menu's
        // default answers that box Yes.
        Assert.Equal(new[] { "Um auf den DTQ zuzugreifen, ist die Installation des SoldaLor DTQ-Clients erforderlich. Jetzt installieren?" },
          Menu("tsmiShowDataSources_Click"));
        _setup.Archive.Query("CREATE TABLE DS_Type (TypeID SMALLINT, Type TEXT)");
        _setup.Archive.Query("CREATE TABLE DS_Current (Computer TEXT, Name TEXT, TypeID SMALLINT)");
        _setup.Archive.Query("INSERT INTO DS_Type VALUES (1, 'TWAIN'), (2, 'Video')");
        _setup.Archive.Query("INSERT INTO DS_Current VALUES ('PC1', 'Scanner', 1), ('PC2', 'Kamera', 2)");
        Assert.Empty(Menu("tsmiShowDataSources_Click"));
        DataGridView grid = Private.Get<DataGridView>(_form, "dgwDataSources");
        Assert.Equal(new[] { "PC1|Scanner|TWAIN", "PC2|Kamera|Video" },
          grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + "|" + r.Cells[1].Value + "|" + r.Cells[2].Value));

        // Reloading the settings switches the view back from the data-source grid to the messages
        // grid.
        Menu("tsmiReloadSettings_Click");
        Assert.True(Private.Get<DataGridView>(_form, "dataGridViewMessages").Visible);
        Assert.False(grid.Visible);
      });
    }

    [Fact]
    public void DefaultFoldersAreAddedRemovedAndMovedBetweenAllArchivesAndOne()
    {
      OnOwnThread(() =>
      {
        List<string> shown = Menu("tsmiAdministrationDefaultFolder_Click", new MessageBoxes().Answer<EditDefaultFolder>(dialog =>
        {
          Assert.Equal(new object[] { "Archiv - 1" }, Private.Get<ListBox>(dialog, "lbArchives").Items.Cast<object>());
          Private.Get<TextBox>(dialog, "tbNewFolder").Text = "Befunde";
          Private.Click(Private.Get<Button>(dialog, "btnAddFolderAll"));
          Private.Get<TextBox>(dialog, "tbNewFolder").Text = "Röntgen";
          Private.Click(Private.Get<Button>(dialog, "btnAddFolderArchive"));
          Private.Get<ListBox>(dialog, "lbDefaultFolders").SelectedItem = "Befunde";
          Private.Click(Private.Get<Button>(dialog, "btnDown"));
          // A folder that the archive has already stays in the shared list.
          Private.Click(Private.Get<Button>(dialog, "btnAddFolderAll"));
          Private.Get<ListBox>(dialog, "lbDefaultFolders").SelectedItem = "Röntgen";
          Private.Click(Private.Get<Button>(dialog, "btnDown"));
          dialog.Close();
        }));
        Assert.Equal(new[] { "Der Standardordner Röntgen ist bereits vorhanden." }, shown);
        object folders;
        CFolderAdm adm = new CFolderAdm();
        // The two calls differ only in their second argument, 0 or 1, and read the two folder
        // lists for archive 1 after the moves.
        adm.GetDefaultFolders(1, 0, out folders);
        Assert.Equal(new[] { "Röntgen" }, (string[])folders);
        adm.GetDefaultFolders(1, 1, out folders);
        Assert.Equal(new[] { "Röntgen", "Befunde" }, (string[])folders);
      });
    }

    [Fact]
    public void ThePrinterColourModeSetsTheConvertersBitsPerPixel()
    {
      OnOwnThread(() =>
      {
        // Each mode writes its bit depth and grayscale flag; for example greyscales gives 8 and 1,
        // and colour gives 24 and 0.
        foreach (var mode in new[] { new { Handler = "tsmiGrey_Click", Bits = 1, Grayscale = 0 }, new { Handler = "tsmiGreyscales_Click", Bits = 8, Grayscale = 1 },
          new { Handler = "tsmiColour_Click", Bits = 24, Grayscale = 0 } })
        {
          Menu(mode.Handler);
          using (RegistryKey converter = Registry.LocalMachine.OpenSubKey(SetupInstallation.Converter))
          {
            Assert.Equal(mode.Bits, converter.GetValue("Bits per pixel"));
            Assert.Equal(mode.Grayscale, converter.GetValue("Grayscale"));
          }
        }
        // Colour is checked now: clicking it again keeps it the only mode.
        Menu("tsmiColour_Click");
        using (RegistryKey converter = Registry.LocalMachine.OpenSubKey(SetupInstallation.Converter)) Assert.Equal(24, converter.GetValue("Bits per pixel"));
        // Colour must be the only checked mode, so neither of the other two items may be checked.
        Assert.False(Private.Get<ToolStripMenuItem>(_form, "tsmiGrey").Checked || Private.Get<ToolStripMenuItem>(_form, "tsmiGreyscales").Checked);
      });
    }

    [Fact]
    public void AnUnknownColourModeIsResetToColour()
    {
      OnOwnThread(() =>
      {
        // 4 is not one of the modes 1, 8 or 24, so SetPrinterSettings writes 24 back and checks
        // colour.
        using (RegistryKey key = Registry.LocalMachine.CreateSubKey(SetupInstallation.Converter)) key.SetValue("Bits per pixel", 4);
        Private.Call(_form, "SetPrinterSettings");
        using (RegistryKey key = Registry.LocalMachine.OpenSubKey(SetupInstallation.Converter)) Assert.Equal(24, key.GetValue("Bits per pixel"));
        Assert.True(Private.Get<ToolStripMenuItem>(_form, "tsmiColour").Checked);
      });
    }

    [Fact]
    public void TheClientOptionsAreSavedInTheClientSettings()
    {
      OnOwnThread(() =>
      {
        // Print preview starts off in this installation, so this click turns it on.
        Menu("tsmiPrintPreview_Click");
        Menu("tsmiLoadThumbnails_Click");
        // Checked is set without a click, yet Client.Load sees the new values afterwards, so the
        // saving runs on the change of the check.
        Private.Get<ToolStripMenuItem>(_form, "tsmiImportEmailFromOutlook").Checked = true;
        Private.Get<ToolStripMenuItem>(_form, "tsmiQuickArchiveSerial").Checked = false;
        Private.Get<ToolStripMenuItem>(_form, "tsmiShowQuickarchivDlg").Checked = true;
        Private.Get<ToolStripMenuItem>(_form, "tsmiSierraDithering").Checked = true;
        Client client = Client.Load();
        Assert.True(client.IsPrintPreviewActive);
        Assert.False(client.LoadThumbnails);
        Assert.True(client.UseOutlookImport);
        Assert.False(client.UseQuickArchiveSerial);
        Assert.True(client.UseQuickArchiveRecordDlg);
        Assert.True(client.UseSierraDithering);
      });
    }

    [Fact]
    public void TheLicenceIsRefusedAndTheDicomSettingsAreSaved()
    {
      OnOwnThread(() =>
      {
        using (LicenseView license = new LicenseView())
        {
          // SetLicense returns false for this name, serial and key.
          Assert.False(license.SetLicense("Praxis", "1234", "ABCD-EFGH"));
        }
        using (MessageBoxes boxes = new MessageBoxes().Answer<DicomSettingsView>(dialog =>
        {
          dialog.Controls.OfType<TextBox>().First().Text = "/srv/dicom";
          Private.Click(dialog.AcceptButton);
        }))
        {
          // The embedded dialog is answered by the registered action, which puts the folder into
          // its first text box and accepts.
          new DicomSettingsView().ShowDialogAsEmbedded();
        }
        Assert.Equal("/srv/dicom", DicomMasterServer.Load().DirToWatch);
      });
    }
  
    private static string VddsIni
    {
      // %windir% is the temporary folder that Machine.Prepare points it to, so the machine's own
      // INI file is never touched.
      get { return Path.Combine(Environment.GetEnvironmentVariable("windir"), "VDDS_MMI.ini"); }
    }

    [Fact]
    public void VddsWritesItsSectionsAndASecondRunKeepsThem()
    {
      OnOwnThread(() =>
      {
        // Deleted first so that the first run writes every section fresh.
        File.Delete(VddsIni);
        Menu("tsmiVDDS_Click");
        IniEdit ini = new IniEdit(VddsIni);
        Assert.Equal("PVS_ARCHIV", ini.ReadKeyInSection("ARCHIV", "PVS"));
        Assert.Equal("PraxisArchiv - SoldaLor", ini.ReadKeyInSection("NAME", "PVS_ARCHIV"));
        Assert.Equal("BVS_ARCHIV", ini.ReadKeyInSection("ARCHIV", "BVS"));
        Assert.Equal("SOLDALOR_PRAXISARCHIV", ini.ReadKeyInSection("NAME1", "BVS"));
        Assert.Equal("PVS_ARCHIV", ini.ReadKeyInSection("PVSLIMIT", "BVS_ARCHIV"));
        Assert.Equal(_setup.Archive.Dir + @"Client\VDDS\MmoView.exe", ini.ReadKeyInSection("MMOVIEW", "SOLDALOR_PRAXISARCHIV"));
        string[] first = File.ReadAllLines(VddsIni);

        Menu("tsmiVDDS_Click");
        // A second run must leave every line as the first run wrote it.
        Assert.Equal(first, File.ReadAllLines(VddsIni));
        File.Delete(VddsIni);
      });
    }

    [Fact]
    public void VddsKeepsAnotherArchiveTakesTheNextFreeIndexAndRefreshesTheDtqSections()
    {
      OnOwnThread(() =>
      {
        // The foreign archive FREMD holds ARCHIV in PVS and NAME1 in BVS, and NAME2 is taken by a
        // DTQ section. So the archive keeps FREMD, leaves PVS_ARCHIV without a name, takes NAME3
        // in BVS, and adds SUPPORTTHUMBNAILS=1 to PAVDTQ_1 while keeping its NAME.
        File.WriteAllLines(VddsIni, new[] { "[PVS]", "ARCHIV=FREMD", "[FREMD]", "NAME=Fremdes Archiv", "[BVS]", "NAME1=FREMD_BVS", "NAME2=PAVDTQ_1", "[PAVDTQ_1]", "NAME=DTQ 1" });
        Menu("tsmiVDDS_Click");
        IniEdit ini = new IniEdit(VddsIni);
        Assert.Equal("FREMD", ini.ReadKeyInSection("ARCHIV", "PVS"));
        Assert.Equal("", ini.ReadKeyInSection("NAME", "PVS_ARCHIV"));
        Assert.Equal("FREMD_BVS", ini.ReadKeyInSection("NAME1", "BVS"));
        Assert.Equal("SOLDALOR_PRAXISARCHIV", ini.ReadKeyInSection("NAME3", "BVS"));
        Assert.Equal("DTQ 1", ini.ReadKeyInSection("NAME", "PAVDTQ_1"));
        Assert.Equal("1", ini.ReadKeyInSection("SUPPORTTHUMBNAILS", "PAVDTQ_1"));
        File.Delete(VddsIni);
      });
    }
  }
}
