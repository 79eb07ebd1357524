using System.IO;
using System.ServiceProcess;
using Config.WinAPIHelper;
using IWshRuntimeLibrary;
using Xunit;

namespace Tests
{
  public class ConfigServiceTests
  {
    public ConfigServiceTests()
    {
      Machine.Prepare();
    }

    [Fact]
    public void AServiceIsInstalledConfiguredStartedStoppedAndRemoved()
    {
      const string name = "Test Archive Service";
      ConfigService.RemoveService(name);
      try
      {
        Assert.True(ConfigService.InstallService(name, "A service of the tests.", @"C:\App\Test.exe"));
        Assert.True(ConfigService.IsServiceInstalled(name));
        Assert.False(ConfigService.IsServiceInstalled(name.ToLower()));

        string account;
        Assert.True(ConfigService.ServiceRunningWith(name, out account));
        Assert.Equal("LocalSystem", account);
        Assert.True(ConfigService.SetLogonRight("faxuser"));
        Assert.True(ConfigService.ChangeLogon(name, @".\faxuser", "secret"));
        Assert.True(ConfigService.ServiceRunningWith(name, out account));
        Assert.Equal(@".\faxuser", account);

        Assert.True(ConfigService.ChangeServiceStartOption(name, false, true));
        Assert.False(ConfigService.StartService(name, 1));
        Assert.True(ConfigService.ChangeServiceStartOption(name, true, false));
        Assert.True(ConfigService.StartService(name, 2));
        Assert.Equal(ServiceControllerStatus.Running, new ServiceController(name).Status);
        Assert.True(ConfigService.StopService(name, 2));
        Assert.Equal(ServiceControllerStatus.Stopped, new ServiceController(name).Status);

        Assert.True(ConfigService.RemoveService(name));
        Assert.False(ConfigService.IsServiceInstalled(name));
      }
      finally
      {
        ConfigService.RemoveService(name);
      }
    }

    [Fact]
    public void AServiceThatIsNotInstalledIsReportedSo()
    {
      string account;
      Assert.False(ConfigService.IsServiceInstalled("No Such Service"));
      Assert.False(ConfigService.StartService("No Such Service", 1));
      Assert.False(ConfigService.ServiceRunningWith("No Such Service", out account));
      Assert.False(ConfigService.ChangeServiceStartOption("No Such Service", true, true));
      Assert.False(ConfigService.RemoveService("No Such Service"));
    }

    [Fact]
    public void EveryProgramSetsItsComSecurity()
    {
      new Config.EditLicense.InitDCOM();
      new Config.FaxSettings.InitDCOM();
      new Config.Setup.InitDCOM();
      Assert.Equal(0, new Sepia.CoInitializeSecurityNet().CoInitializeSec());
    }

    [Fact]
    public void AShortcutIsSavedAndReadBack()
    {
      string file = Path.Combine(Path.GetTempPath(), "Manual.lnk");
      using (ShellLink link = new ShellLink { Target = @"C:\Setup\Manual.pdf", WorkingDirectory = @"C:\Setup\", Description = "Handbuch" })
      {
        link.Save(file);
      }
      IWshShortcut shortcut = (IWshShortcut)new WshShell().CreateShortcut(file);
      Assert.Equal(@"C:\Setup\Manual.pdf", shortcut.TargetPath);
      Assert.Equal(@"C:\Setup\", shortcut.WorkingDirectory);
      Assert.Equal("Handbuch", shortcut.Description);
      Assert.Equal(1, shortcut.WindowStyle);
      File.Delete(file);
    }

    [Fact]
    public void AShortPathIsTheLongPathOnAVolumeWithoutShortNames()
    {
      string existing = Path.GetTempPath();
      Assert.Equal(existing, IO.LongPathToShortPath(existing));
      Assert.Equal("/no/such/path", IO.LongPathToShortPath("/no/such/path"));
    }
  }
}
