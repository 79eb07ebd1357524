/*
 * Saves settings objects to their XML files in the settings folder and loads them back. The tests
 * check that values, lists and dictionaries survive the round trip, and that Save will not
 * overwrite a file its object did not load. They also check that scanner and video settings each
 * use a numbered file per device, and how the Access database folder follows from the connection
 * string. Each test wraps the files it touches in a SettingsFiles scope.
 */
using System;
using System.IO;
using Config.Settings;
using Xunit;

namespace Tests
{
  public class SettingsTests
  {
    [Fact]
    public void InstallationIsSavedAndLoadedFromTheSettingsFolder()
    {
      using (new SettingsFiles("settings_installation.xml"))
      {
        // ProductID is stored as its ushort value, which loads back as 3.
        Installation inst = new Installation { ProductID = (ushort)ProductID.Moviestar, InstallType = eInstallType.DTQ, InstallDir = @"C:\App\" };
        inst.Save();

        // Load reads from the folder Save wrote to, and the object that comes back has Valid set.
        Installation loaded = Installation.Load();
        Assert.True(loaded.Valid);
        Assert.Equal(3, loaded.ProductID);
        Assert.Equal(eInstallType.DTQ, loaded.InstallType);
        Assert.Equal(@"C:\App\", loaded.InstallDir);
      }
    }

    [Fact]
    public void SaveDoesNotOverwriteAFileItDidNotLoad()
    {
      using (new SettingsFiles("settings_oracle.xml"))
      {
        // The first Save creates the file. The second object never loaded it, so its Save leaves
        // "first" in place.
        new OracleConfigFile { OracleConStr = "first" }.Save();
        new OracleConfigFile { OracleConStr = "second" }.Save();
        OracleConfigFile loaded = OracleConfigFile.Load();
        Assert.Equal("first", loaded.OracleConStr);

        loaded.OracleConStr = "third";
        // An object that came from Load may save over the file, so "third" is read back.
        loaded.Save();
        Assert.Equal("third", OracleConfigFile.Load().OracleConStr);
      }
    }

    [Fact]
    public void ListsAndDictionariesSurviveARoundTrip()
    {
      using (new SettingsFiles("settings_client.xml", "settings_dicomserver.xml", "worklist_modalities.xml"))
      {
        Client client = new Client();
        client.Printers.Add(new Printers { Station = "PC1", PrinterName = "Laser" });
        client.Save();
        Client loadedClient = Client.Load();
        Assert.Equal("Laser", Assert.Single(loadedClient.Printers).PrinterName);
        // PrintersTmp is not restored from the file, although Printers is.
        Assert.Null(loadedClient.PrintersTmp);

        DicomMasterServer dcm = new DicomMasterServer();
        // Dictionaries keyed by int and by string are written and then read back by key.
        dcm.IntegrationFile.Add(2, true);
        dcm.DefaultPatients.Add(2, "P-7");
        dcm.MapPGIReferringPhysiciansNames.Add("Dr. Who", 5);
        dcm.Save();
        DicomMasterServer loadedDcm = DicomMasterServer.Load();
        Assert.True(loadedDcm.IntegrationFile[2]);
        Assert.Equal("P-7", loadedDcm.DefaultPatients[2]);
        Assert.Equal(5, loadedDcm.MapPGIReferringPhysiciansNames["Dr. Who"]);

        // The file is written by hand with a DicomModalities element nested inside the root,
        // holding one CT modality.
        File.WriteAllText(SettingsFiles.Path("worklist_modalities.xml"),
          "<DicomModalities><DicomModalities><DicomModality><Label>CT</Label><AET>CT1</AET></DicomModality></DicomModalities></DicomModalities>");
        DicomModalities mods = DicomModalities.Load();
        mods.Mods.Add(new DicomModality { Label = "MR", AET = "MR1" });
        mods.Save();
        // Loading, adding MR, saving and loading again keeps the original entry first: CT1, then
        // MR1.
        Assert.Equal(new[] { "CT1", "MR1" }, DicomModalities.Load().Mods.ConvertAll(m => m.AET));
      }
    }

    [Fact]
    public void ScannerAndVideoSettingsUseOneFilePerDevice()
    {
      using (new SettingsFiles("settings_scanner_2.xml", "settings_scanner_5.xml", "settings_video_3.xml", "settings_video_4.xml"))
      {
        DSScanner scanner = new DSScanner();
        // ChangeFileName points each object at settings_scanner_<n>.xml. The scanner set to 5
        // never saves, so file 5 must stay absent.
        scanner.ChangeFileName(2);
        new DSScanner().ChangeFileName(5);
        scanner.Preference1 = 9;
        // Save writes nothing while Valid is false, so file 2 does not exist yet.
        scanner.Save();
        Assert.False(File.Exists(SettingsFiles.Path("settings_scanner_2.xml")));
        scanner.Valid = true;
        scanner.Save();
        Assert.Contains("<Preference1>9</Preference1>", File.ReadAllText(SettingsFiles.Path("settings_scanner_2.xml")));
        Assert.False(File.Exists(SettingsFiles.Path("settings_scanner_5.xml")));

        DSVideo video = new DSVideo { FrameRate = 25, Valid = true };
        video.ChangeFileName(3);
        video.Save();
        DSVideo third = DSVideo.Load(3);
        // Number 4 has no file, so Load gives the default frame rate of 15 and does not write a
        // file.
        Assert.Equal(15, DSVideo.Load(4).FrameRate);
        third.FrameRate = 30;
        // A loaded instance saves back to its own number, so number 3 now holds 30.
        third.Save();
        Assert.Equal(30, DSVideo.Load(3).FrameRate);
        Assert.False(File.Exists(SettingsFiles.Path("settings_video_4.xml")));
      }
    }

    /// <summary>
    /// Data Source is matched with its case, so the lowercase key and an empty value both give "".
    /// Otherwise the folder is the path before the file name, C:\Db for C:\Db\a.mdb.
    /// </summary>
    [Theory]
    [InlineData(@"Provider=Microsoft.Jet.OLEDB.4.0;Data Source=C:\Db\a.mdb;Mode=Share", @"C:\Db")]
    [InlineData(@"Provider=X;Data Source=C:\Db\a.mdb", @"C:\Db")]
    [InlineData(@"Provider=X;data source=C:\Db\a.mdb", "")]
    [InlineData(@"Provider=X;Data Source=;", "")]
    public void FolderToAccessDBIsTheFolderOfTheDataSource(string connectionString, string expected)
    {
      using (new SettingsFiles("settings_dbserver.xml"))
      {
        new DBServer { DBConnectionString = connectionString }.Save();
        // ArchiveFolder reads the database settings once per process, so each case runs in a new
        // application domain.
        AppDomain domain = AppDomain.CreateDomain("FolderToAccessDB", null, AppDomain.CurrentDomain.SetupInformation);
        try
        {
          // The lambda captures nothing, so it can run in the other domain; its result comes back
          // through SetData and GetData.
          domain.DoCallBack(() => AppDomain.CurrentDomain.SetData("folder", ArchiveFolder.FolderToAccessDB));
          // Backslashes become the platform's separator on both sides, so the comparison also
          // holds where the separator is '/'.
          Assert.Equal(expected.Replace('\\', Path.DirectorySeparatorChar), ((string)domain.GetData("folder")).Replace('\\', Path.DirectorySeparatorChar));
        }
        finally
        {
          // Unloading the domain discards the settings it read, leaving the next case a fresh
          // read.
          AppDomain.Unload(domain);
        }
      }
    }
  }
}
