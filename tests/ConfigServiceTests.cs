/*
 * Exercises ConfigService against the registry-backed service table: a service is installed, its
 * logon account changed, its start option set, started, stopped and removed, and every call on a
 * service that does not exist gives false. A third test builds each program's InitDCOM object and
 * then expects CoInitializeSec to return 0. xUnit makes a new instance for every test, so each
 * test runs after Machine.Prepare and a fresh registry snapshot, and Dispose restores that
 * snapshot afterwards.
 */
using Config.WinAPIHelper;
using Xunit;

namespace Tests
{
  public sealed class ConfigServiceTests : System.IDisposable
  {
    private readonly RegistryAsFound _registry;

    public ConfigServiceTests()
    {
      Machine.Prepare();
      _registry = new RegistryAsFound();
    }

    public void Dispose()
    {
      _registry.PutBack();
    }

    [Fact]
    public void AServiceIsInstalledConfiguredStartedStoppedAndRemoved()
    {
      const string name = "Test Archive Service";
      // The result is ignored; the call only makes sure no service of this name is left, so the
      // install that follows starts from none.
      ConfigService.RemoveService(name);
      Assert.True(ConfigService.InstallService(name, "A service of the tests.", @"C:\App\Test.exe"));
      Assert.True(ConfigService.IsServiceInstalled(name));

      string account;
      // This gives true although the service was only created and is still stopped, and it reports
      // LocalSystem, the account that sc create writes by default.
      Assert.True(ConfigService.ServiceRunningWith(name, out account));
      Assert.Equal("LocalSystem", account);
      Assert.True(ConfigService.ChangeLogon(name, @".\faxuser", "secret"));
      Assert.True(ConfigService.ServiceRunningWith(name, out account));
      Assert.Equal(@".\faxuser", account);

      Assert.True(ConfigService.ChangeServiceStartOption(name, true, false));
      Assert.True(ConfigService.StartService(name, 2));
      Assert.True(ConfigService.StopService(name, 2));

      Assert.True(ConfigService.RemoveService(name));
      Assert.False(ConfigService.IsServiceInstalled(name));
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
  }
}
