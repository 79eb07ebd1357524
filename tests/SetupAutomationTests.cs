/*
 * Drives the setup program's install and update work against a temporary archive. Media lays out
 * setup media and folders. Run calls a private work method of FormMain with the install folder as
 * the current directory and no synchronization context. The tests then check settings, database
 * rows, copied files, services, shortcuts, registry values, the message grid and the setup log.
 * The file copy tests first build the internal NewInstallation type by reflection and set its
 * private fields. Command-line switches are tested by starting the setup as a separate mono
 * process.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Config.Settings;
using Config.Setup;
using Config.WinAPIHelper;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
  public class SetupAutomationTests
  {
    /// <summary>
    /// Registry path of the firewall rules that the switch test looks up by rule name.
    /// </summary>
    private const string FirewallRules = @"SYSTEM\CurrentControlSet\Services\SharedAccess\Parameters\FirewallPolicy\FirewallRules";

    /// <summary>
    /// The setup media as the installer leaves them in the install folder's Media, with the
    /// product's programs (stand-ins) where the setup starts them, and the folders the package
    /// installs.
    /// </summary>
    private static void Media(TestArchive archive, params string[] missing)
    {
      // Each file's content is its own relative path, so a copied file can be checked by its text,
      // as the Archive.msi check does.
      string[] files = { "Archive.msi", "Setup.exe", "gdiplus.dll", "bin/Msi/Printer.msi", "bin/MS Word Templates/de/Arztbrief.dot", "bin/Print/de/Rezept.lst",
        "bin/Demo Data/human1.tpl", "bin/Demo Data/human2.tpl", "Support/Manual/Manual.pdf", "Web/index.html",
        "Tools/VALVIVEX ARCHIVE SQL Backup/VALVIVEXArchiveSQLBackup.exe", "Tools/VALVIVEX ARCHIVE SQL Backup/en/VALVIVEXArchiveSQLBackup.resources.dll" };
      // A file is left out when its path starts with any of the missing prefixes: "Web/" drops
      // Web/index.html, and "gdiplus.dll" drops that one file.
      foreach (string file in files.Where(f => !missing.Any(m => f.StartsWith(m))))
      {
        Directory.CreateDirectory(Path.GetDirectoryName(archive.Dir + "Media/" + file));
        File.WriteAllText(archive.Dir + "Media/" + file, file);
      }
      // The programs the setup starts are real executables copied from the test output.
      Program(archive.Dir + "Media/bin/SPTD", "SPTDinst.exe");
      Program(archive.Dir + "Admin", "DBCompact.exe");
      // Empty folders; the update test expects OCR and Client/Help to be removed and alt to be
      // kept.
      foreach (string folder in new[] { "Setup", "CGPACS", "Client/Help", "Common/LeadTools", "OCR", "alt" }) Directory.CreateDirectory(archive.Dir + folder);
    }

    private static void Program(string folder, string name)
    {
      Directory.CreateDirectory(folder);
      // Overwriting is allowed, so the same program can be placed more than once.
      File.Copy(Path.Combine(Machine.Bin, "ProductPrograms.exe"), Path.Combine(folder, name), true);
    }

    /// <summary>
    /// Runs the automated run's work, as its background worker does, in the install folder,
    /// where the shortcuts end up.
    /// </summary>
    private static FormMain Run(SetupInstallation setup, string work, params object[] args)
    {
      // The current directory and synchronization context are saved here and restored in finally,
      // even when the work throws.
      string directory = Environment.CurrentDirectory;
      FormMain form = setup.Start(out _);
      SynchronizationContext context = SynchronizationContext.Current;
      try
      {
        // Files the work creates by relative path, such as the shortcuts, land in the install
        // folder.
        Environment.CurrentDirectory = setup.Archive.Dir;
        // The worker's thread has none: the workers that the work starts report from the thread pool.
        SynchronizationContext.SetSynchronizationContext(null);
        Private.Call(form, work, args);
      }
      finally
      {
        Environment.CurrentDirectory = directory;
        SynchronizationContext.SetSynchronizationContext(context);
      }
      return form;
    }

    private static string Log()
    {
      // FileShare.ReadWrite lets the log be read while the setup still has it open for writing.
      using (FileStream log = new FileStream(ArchiveFolder.ProgramData + "config.setup.exe.log", FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
      using (StreamReader reader = new StreamReader(log)) return reader.ReadToEnd();
    }

    [Fact]
    public void ANewServerInstallationCreatesSettingsServerTableSetupShareServicesAndShortcuts()
    {
      Machine.OnOwnThread(() =>
      {
        using (SetupInstallation setup = new SetupInstallation(demoData: true))
        {
          Media(setup.Archive);
          using (FormMain form = Run(setup, "ConfigureNewInstallation"))
          {
            string dir = setup.Archive.Dir;
            // The connection string names the Access database under Data in the install folder.
            Assert.Equal("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + dir + "Data/PraxisArchiv.mdb", DBServer.Load().DBConnectionString);
            Assert.Equal(dir + @"CGPACS\", Installation.Load().CommonSharedFolder);
            Assert.True(File.Exists(SettingsFiles.Path("settings_client.xml")));
            Assert.Equal(dir + @"Server\DcmSrv\MWLServer\Store", DicomMasterServer.Load().DirToWatch);
            // The database settings now name the new database.
            Assert.Equal(new[] { Environment.MachineName, Environment.MachineName }, setup.Archive.Query("SELECT ComputerName FROM Server").Select(r => (string)r[0]));
            Assert.True(File.Exists(dir + "Setup/Archive.msi"));
            Assert.True(File.Exists(dir + "Setup/bin/Msi/Printer.msi"));
            Assert.True(File.Exists(dir + "CGPACS/MS Word Templates/1/Arztbrief.dot"));
            Assert.True(File.Exists(dir + "CGPACS/Print/Default/Rezept.lst"));
            Assert.True(File.Exists(dir + "DokuServ/0002/00000001.wd2"));
            Assert.True(ConfigService.IsServiceInstalled("sptd"));
            Assert.True(File.Exists(dir + "Handbuch.lnk"));
            Assert.True(File.Exists(dir + "Archivdrucker einrichten.lnk"));
            // ArchiveFolder keeps the first installation that the process loaded: a test archive's, in the same folder.
            Assert.Equal(ArchiveFolder.CommonLibs + "ArchiveShellExt.dll", Machine.Value(@"CLSID\{6C2B8F0D-57A4-4E4B-9F1C-3D0A6B2E71C5}\InprocServer32", "", Registry.ClassesRoot));
            // Reads the first cell of each message grid row as text; one row is expected to end
            // with the common shared folder's name.
            string[] rows = Private.Get<DataGridView>(form, "dataGridViewMessages").Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[0].Value).ToArray();
            Assert.Contains(rows, r => r.EndsWith(" - CGPACS"));
            // The run is also expected to log this message for ConfigureNewInstallation.
            Assert.Contains("Unexpected error occurred in 'ConfigureNewInstallation'.", Log());
          }
        }
      });
    }

    [Fact]
    public void AnUpdateConvertsSettingsRemovesOldFoldersCopiesBacksUpAndMovesTheDefaultFolders()
    {
      Machine.OnOwnThread(() =>
      {
        using (SetupInstallation setup = new SetupInstallation(update: 1))
        {
          string dir = setup.Archive.Dir;
          Media(setup.Archive);
          // Settings saved before the update whose values it changes: checksums on and burn
          // parameters "alt".
          new DocServer { ChecksumEnabled = true }.Save();
          new MedicalDisk { BurnJobParameters = "alt" }.Save();
          // Default folder names to import. The blank line is skipped and Befunde is already in
          // the database, so the table ends as Befunde, then Labor, with no duplicate.
          File.WriteAllLines(dir + "folders.txt", new[] { "Befunde", "", "Labor" });
          // A folder of the file that the database has already.
          new CGPACS_DBSrv.CFolderAdm().PutNewDefaultFolder(1, 0, "Befunde", 0, true);
          // Older versions wrote -1 for true.
          string dbServer = SettingsFiles.Path("settings_dbserver.xml");
          File.WriteAllText(dbServer, File.ReadAllText(dbServer).Replace("<LockState>false</LockState>", "<LockState>-1</LockState>"));
          using (FormMain form = Run(setup, "ConfigureUpdateInstallation"))
          {
            Assert.Equal("VALVIVEX Archive 5.5 SP2 (5.5.0.21198)", Installation.Load().ProductTitle);
            // After the update, checksums are off, the old -1 lock state reads as true, and
            // ArchiveMode_1=YES is appended to the burn parameters after a comma.
            Assert.False(DocServer.Load().ChecksumEnabled);
            Assert.True(DBServer.Load().LockState);
            Assert.Equal("alt, ArchiveMode_1=YES", MedicalDisk.Load().BurnJobParameters);
            Assert.True(Client.Load().SerializePARemoteCalls);
            foreach (string folder in new[] { "OCR", "Client/Help" }) Assert.False(Directory.Exists(dir + folder), folder);
            // The old installation folder gets NTFS access rules first, which Mono cannot set.
            Assert.True(Directory.Exists(dir + "alt"));
            // The access-rule step fails on this platform and is logged, and the run still goes on
            // to the steps checked below.
            Assert.Contains("Operation is not supported on this platform.", Log());
            Assert.True(File.Exists(dir + "Setup/Archive.msi"));
            // The backup tool is copied from Tools on the media into Admin, together with its en
            // resource folder.
            Assert.True(File.Exists(dir + "Admin/VALVIVEXArchiveSQLBackup/VALVIVEXArchiveSQLBackup.exe"));
            Assert.True(File.Exists(dir + "Admin/VALVIVEXArchiveSQLBackup/en/VALVIVEXArchiveSQLBackup.resources.dll"));
            // Exactly one backup file matching archive_*.bak is written.
            Assert.Single(Directory.GetFiles(dir + "Backup", "archive_*.bak"));
            Assert.Equal(new[] { "Befunde", "Labor" }, setup.Archive.Query("SELECT Name FROM DefaultFolder WHERE ArchiveID = 0 ORDER BY rowid").Select(r => (string)r[0]));
            Assert.Equal(2, setup.Archive.Query("SELECT * FROM Server").Count);
            Assert.True(File.Exists(dir + "Handbuch.lnk"));
          }
        }
      });
    }

    [Fact]
    public void ADicomUpdateMovesTheProxySettingsWithoutThe32BitRegistryNode()
    {
      Machine.OnOwnThread(() =>
      {
        using (SetupInstallation setup = new SetupInstallation(update: 1, product: ProductID.Dicom))
        using (new SettingsFiles("settings_dicomproxy.xml"))
        {
          Media(setup.Archive);
          // Programs that the Dicom update starts from its server folders.
          Program(setup.Archive.Dir + "Server/DcmSrv/MWLServer/Services", "CVservice.exe");
          Program(setup.Archive.Dir + "Server/DcmSrv/DicomProxy", "Migrate.DicomPortalSettings.exe");
          // The Run key that every Windows has, and no 32-bit node.
          Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Run").Close();
          Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\WOW6432Node", false);
          // Installs three services under the names given, all pointing at one executable path.
          foreach (string service in new[] { "SYSALIN PACS DICOM Master Server", Config.DicomSettings.DicomSettingsView.serviceNameDicomMasterServer,
            Config.DicomSettings.DicomSettingsView.serviceNameDicomProxy }) ConfigService.InstallService(service, "", @"C:\App\Server.exe");
          using (Run(setup, "ConfigureUpdateInstallation"))
          {
            // The proxy settings file exists after the update, although there is no 32-bit node.
            Assert.True(File.Exists(SettingsFiles.Path("settings_dicomproxy.xml")));
          }
        }
      });
    }

    [Fact]
    public void AnUpdateStepThatFailsIsLoggedAndShown()
    {
      Machine.OnOwnThread(() =>
      {
        using (SetupInstallation setup = new SetupInstallation(update: 1))
        {
          // This content makes InBoxOptimizer.Load throw InvalidOperationException, and the
          // message is kept to match what the setup reports.
          File.WriteAllText(SettingsFiles.Path("settings_inboxoptimizer.xml"), "<InBoxOptimizer><DeleteDocsInDays>120</DeleteDocsInDays></InBoxOptimizer>");
          string error = Assert.Throws<InvalidOperationException>(() => InBoxOptimizer.Load()).Message;
          // bgw_setuptasks_DoWork is called with null for both its sender and its event arguments.
          using (FormMain form = Run(setup, "bgw_setuptasks_DoWork", null, null))
          {
            // The failing step's message is the last row of the grid and also appears in the log.
            Assert.Equal(error, Private.Get<DataGridView>(form, "dataGridViewMessages").Rows.Cast<DataGridViewRow>().Last().Cells[0].Value);
            Assert.Contains(error, Log());
          }
        }
      });
    }

    [Fact]
    public void TheSetupFilesAreCopiedOverReadOnlyFilesAndMissingSourcesAreLogged()
    {
      Machine.OnOwnThread(() =>
      {
        using (SetupInstallation setup = new SetupInstallation())
        {
          string dir = setup.Archive.Dir;
          // Media without gdiplus.dll and without the Web folder, so both of those copies fail.
          Media(setup.Archive, "gdiplus.dll", "Web/");
          Directory.CreateDirectory(dir + "Setup");
          File.WriteAllText(dir + "Setup/Archive.msi", "old");
          // The previous msi is read-only, and the copy must replace it all the same.
          File.SetAttributes(dir + "Setup/Archive.msi", FileAttributes.ReadOnly);
          FormMain form = setup.Start(out _);
          // NewInstallation is internal, so it is built by reflection with the form as its
          // constructor argument before its private fields are set.
          object installation = Activator.CreateInstance(typeof(FormMain).Assembly.GetType("Config.Setup.NewInstallation"), form);
          Private.Set(installation, "_inst", Installation.Load());
          Private.Set(installation, "_instProps", new InstallationProperties { SourceDir = dir + "Media/" });

          // CopySetupFiles still reports success although two sources are missing.
          Assert.True((bool)Private.Call(installation, "CopySetupFiles"));
          // The content now matches the media's text, and the read-only flag is cleared.
          Assert.Equal("Archive.msi", File.ReadAllText(dir + "Setup/Archive.msi"));
          Assert.False(new FileInfo(dir + "Setup/Archive.msi").IsReadOnly);
          Assert.True(File.Exists(dir + "Setup/Setup.exe"));
          Assert.Contains("Failed to copy file gdiplus.dll.", Log());
          Assert.Contains("Failed to copy folder Web.", Log());
          form.Dispose();
        }
      });
    }

    [Fact]
    public void AnMsiThatCannotBeCopiedYetIsTriedAgainWhileTheProgressShowsTheShareOfTheMedia()
    {
      Machine.OnOwnThread(() =>
      {
        using (SetupInstallation setup = new SetupInstallation())
        {
          string dir = setup.Archive.Dir;
          Media(setup.Archive);
          // The progress counts whole megabytes: the media hold 2, the share 1 while the msi waits.
          File.WriteAllBytes(dir + "Media/Archive.msi", new byte[2 << 20]);
          Directory.CreateDirectory(dir + "Setup/ProductInfo");
          // With 2 MB on the media and 1 MB already in the share, the label reads 1 of 2, 50 %,
          // while the msi copy waits.
          File.WriteAllBytes(dir + "Setup/ProductInfo/old.bin", new byte[1 << 20]);
          // A folder in the msi's place fails the first try (Mono copies into a folder, so it holds one of that name too).
          Directory.CreateDirectory(dir + "Setup/Archive.msi/Archive.msi");
          FormMain form = setup.Start(out _);
          object installation = Activator.CreateInstance(typeof(FormMain).Assembly.GetType("Config.Setup.NewInstallation"), form);
          Private.Set(installation, "_inst", Installation.Load());
          Private.Set(installation, "_instProps", new InstallationProperties { SourceDir = dir + "Media/" });
          Label progress = Private.Get<Label>(form, "labelProgressStep");
          string shown = null;
          Thread share = new Thread(() =>
          {
            // Waits up to 200 times 50 ms, ten seconds in all, for the progress label to get text.
            // It then records the text and removes the blocking folder so that the next try can
            // copy the msi.
            for (int wait = 0; wait < 200 && progress.Text == ""; wait++) Thread.Sleep(50);
            shown = progress.Text;
            Directory.Delete(dir + "Setup/Archive.msi", true);
          });
          share.Start();
          // The copy runs on the automated run's worker thread, which has no synchronization context.
          SynchronizationContext.SetSynchronizationContext(null);

          Assert.True((bool)Private.Call(installation, "CopySetupFiles"));
          // Joined before the assertions so that shown holds the label text.
          share.Join();
          Assert.Equal("Setup-Dateien werden kopiert ... 50 %", shown);
          // The first failed try is logged.
          Assert.Contains("Error while copying msi package.", Log());
          // The msi arrives whole: 2 << 20 is 2,097,152 bytes.
          Assert.Equal(2 << 20, new FileInfo(dir + "Setup/Archive.msi").Length);
          form.Dispose();
        }
      });
    }

    /// <summary>
    /// Starts the setup with the arguments and waits until it has closed itself.
    /// </summary>
    private static void Setup(string arguments)
    {
      // Allows 60 seconds for the setup to exit by itself.
      ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path.Combine(Machine.Bin, "Config.Setup.exe") + "\" " + arguments) { UseShellExecute = false };
      using (Process setup = Process.Start(start))
      {
        Assert.True(setup.WaitForExit(60000));
      }
    }

    [Fact]
    public void ClosingWhileTheAutomatedRunWorksAsksAndOkKeepsItRunning()
    {
      Machine.OnOwnThread(() =>
      {
        using (SetupInstallation setup = new SetupInstallation())
        using (FormMain form = setup.Start(out _))
        {
          // As while the automated run works: the menu hidden, the progress bar enabled.
          Private.Get<ToolStrip>(form, "toolStripMenu").Visible = false;
          Private.Get<ProgressBar>(form, "progressBarConfig").Enabled = true;
          // The handler clicks the dialog's accept button, and the form stays open.
          using (new MessageBoxes().Answer<AbortConfig>(dialog => dialog.AcceptButton.PerformClick())) form.Close();
          Assert.False(form.IsDisposed);
          // Cancel instead lets the close go through, which disposes the form.
          using (new MessageBoxes().Answer<AbortConfig>(dialog => dialog.CancelButton.PerformClick())) form.Close();
          Assert.True(form.IsDisposed);
        }
      });
    }

    [Fact]
    public void SwitchesRunInTheProgramsOrderWithAnyDashesAndUnknownOnesAreIgnored()
    {
      using (SetupInstallation setup = new SetupInstallation())
      {
        WindowsFirewall settings = new WindowsFirewall();
        // A firewall app named Archiv-Schalter is saved as the rule the switches act on.
        settings.Apps.Add(new FirewallApp { Name = "Archiv-Schalter", Path = "/opt/archive/Client/PraxisArchiv.exe" });
        settings.Save();
        // The ini under windir is deleted first, and the VDDS switch is expected to leave it
        // absent.
        string vdds = Path.Combine(Environment.GetEnvironmentVariable("windir"), "VDDS_MMI.ini");
        File.Delete(vdds);

        // One, two and three dashes are accepted alike, -unknown is ignored, and the rule is
        // present afterwards.
        Setup("--firewall -VDDS -unknown ---exit");
        Assert.NotNull(Machine.Value(FirewallRules, "Archiv-Schalter"));
        Assert.False(File.Exists(vdds));

        // Although -cleanfirewall comes first, the switches run in the program's own order, so the
        // rule ends up removed.
        Setup("-cleanfirewall -firewall -exit");
        Assert.Null(Machine.Value(FirewallRules, "Archiv-Schalter"));
      }
    }
  }
}
