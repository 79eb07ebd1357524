/*
 * Drives the fax server settings dialog through its private controls and checks what installing,
 * removing and saving leave behind: the "CG PACS Fax Server" service and its account, the fax
 * settings, the FaxDispatcher autostart value under Run, and the TIF print command. Message boxes
 * are intercepted by MessageBoxes, so each test compares their texts instead of waiting on them.
 * Each test runs inside OnOwnThread, the dialog is created by its first Control call on that
 * thread, and it is disposed when the test ends.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Config.FaxSettings;
using Config.Settings;
using Config.WinAPIHelper;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
  public sealed class FaxSettingsTests : IDisposable
  {
    private const string Service = "CG PACS Fax Server";
    private const string RunKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
    private readonly TestArchive _archive = new TestArchive();
    private readonly SettingsFiles _faxFile = new SettingsFiles("settings_faxserver.xml");
    private FaxSettingsView _view;
    /// <summary>
    /// The texts of the boxes the dialog showed while it opened, captured in Control.
    /// </summary>
    private System.Collections.Generic.List<string> _opening;

    public FaxSettingsTests()
    {
      string faxFolder = Directory.CreateDirectory(_archive.Dir + "Common/FaxSrv").FullName;
      foreach (string program in new[] { "FaxServer.exe", "FaxDispatcher.exe" })
      {
        File.Copy(Path.Combine(Machine.Bin, "ProductPrograms.exe"), Path.Combine(faxFolder, program));
      }
      Registry.LocalMachine.CreateSubKey(@"SOFTWARE\SYSALIN\PACS").Close();
      Registry.LocalMachine.CreateSubKey(RunKey).Close();
      // Mapping .tif to TIFImage.Document decides where the install writes the print command,
      // which is checked under TIFImage.Document\shell\printto\command.
      Registry.ClassesRoot.CreateSubKey(".tif").SetValue("", "TIFImage.Document");
      // Removes a service an earlier test may have left, so install and the IsServiceInstalled
      // checks start from none.
      ConfigService.RemoveService(Service);
    }

    /// <summary>
    /// Runs the test on a thread of its own, where its dialog lives and ends, so that no window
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
          // Runs in finally so the dialog is closed on its own thread even when an assertion
          // throws.
          _view?.Dispose();
        }
      });
    }

    public void Dispose()
    {
      _faxFile.Dispose();
      _archive.Dispose();
    }

    /// <summary>
    /// The dialog as it opens, made on the thread of the test that uses it.
    /// </summary>
    private T Control<T>(string name)
    {
      // Only the first lookup creates and shows the form; later calls reuse it, so _opening holds
      // just the boxes raised while it opened.
      if (_view == null)
      {
        _view = new FaxSettingsView();
        using (MessageBoxes boxes = new MessageBoxes())
        {
          _view.Show();
          _opening = boxes.Shown;
        }
      }
      return Private.Get<T>(_view, name);
    }

    private void Choose(string radioButton, string path, string password = null, string repeated = null)
    {
      Control<RadioButton>(radioButton).Checked = true;
      Control<TextBox>("textPath").Text = path;
      // A password switches the LAN account on; without one the box is cleared.
      Control<CheckBox>("checkBoxLAN").Checked = password != null;
      Control<TextBox>("textBoxUserName").Text = "faxuser";
      Control<TextBox>("textBoxPasswordA").Text = password ?? "";
      // The repeat falls back to the password, so both boxes match unless a test passes a
      // different repeat.
      Control<TextBox>("textBoxPasswordB").Text = repeated ?? password ?? "";
    }

    /// <summary>
    /// Every box raised by the click is answered with answer, and their texts come back joined by
    /// newlines, or as an empty string when none appeared.
    /// </summary>
    private string Click(string button, DialogResult answer = DialogResult.OK)
    {
      using (MessageBoxes boxes = new MessageBoxes(answer))
      {
        Control<ToolStripButton>(button).PerformClick();
        return string.Join("\n", boxes.Shown);
      }
    }

    private static string RunValue()
    {
      // Null when the FaxDispatcher autostart value is absent.
      return (string)Machine.Value(RunKey, "FaxDispatcher");
    }

    [Fact]
    public void InstallRegistersTheServiceTheSettingsTheAutostartAndThePrintCommand()
    {
      OnOwnThread(() =>
      {
        // radioButtonFF6 is saved as fax server type 3 and requires a path.
        Choose("radioButtonFF6", "/srv/fritz", "geheim");
        // The database server is reached by DCOM activation, which Mono does not have.
        Assert.Equal(new[] { "Es konnte keine Verbindung zum Datenbankserver hergestellt werden." }, _opening);

        Assert.Equal("Der Faxserver wurde erfolgreich installiert.", Click("tsButtonInstall"));

        string account;
        Assert.True(ConfigService.ServiceRunningWith(Service, out account));
        Assert.Equal(@".\faxuser", account);
        FaxManager settings = FaxManager.Load();
        Assert.Equal(3, settings.FaxSrvType);
        Assert.Equal("/srv/fritz", settings.FritzFaxPath);
        // The expected path uses backslashes, although the folder was created with a forward
        // slash.
        Assert.Equal(_archive.Dir + @"Common\FaxSrv\FaxDispatcher.exe", RunValue());
        Assert.Contains("ImageView_PrintTo", (string)Machine.Value(@"TIFImage.Document\shell\printto\command", "", Registry.ClassesRoot));
        Assert.Equal(Environment.MachineName, Control<Label>("labelComputerName").Text);
      });
    }

    [Fact]
    public void RemoveDeletesTheServiceTheSettingsAndTheAutostart()
    {
      OnOwnThread(() =>
      {
        Choose("radioButtonFF1", "/srv/fritz");
        Click("tsButtonInstall");
        Assert.True(ConfigService.IsServiceInstalled(Service));

        // Yes confirms the question that removal asks before it deletes anything.
        string message = Click("tsButtonRemove", DialogResult.Yes);

        // The database server is reached by DCOM activation, which Mono does not have.
        Assert.Contains("Der Faxserver wurde nicht vollständig entfernt.\r\nDer Faxserver konnte nicht aus der Datenbank entfernt werden.", message);
        Assert.False(ConfigService.IsServiceInstalled(Service));
        Assert.Equal(0, FaxManager.Load().FaxSrvType);
        Assert.Equal("", FaxManager.Load().FritzFaxPath);
        Assert.Null(RunValue());
        Assert.Equal("", Control<Label>("labelComputerName").Text);
      });
    }

    [Fact]
    public void WrongInputIsReportedAndChangesNothing()
    {
      OnOwnThread(() =>
      {
        Choose("radioButtonFF6", "/srv/fritz", "geheim", "anders");
        Assert.Equal("Die Kennwörter stimmen nicht überein.", Click("tsButtonInstall"));
        // The same choice with an empty path and no password now fails on the missing FRITZ!fax
        // folder instead of the password check.
        Choose("radioButtonFF6", "");
        Assert.Equal("Bitte wählen Sie den Ordner der FRITZ!fax-Daten aus.", Click("tsButtonInstall"));
        Assert.False(ConfigService.IsServiceInstalled(Service));
        Assert.Null(RunValue());

        // radioButtonWF needs no folder, and it installs without writing a FaxDispatcher autostart
        // value.
        Choose("radioButtonWF", "");
        Assert.Equal("Der Faxserver wurde erfolgreich installiert.", Click("tsButtonInstall"));
        Assert.Null(RunValue());
      });
    }

    /// <summary>
    /// SaveSettings is called directly, without installing: radioButtonFF1 stores type 2 together
    /// with the path, while radioButtonWF stores type 4 and an empty path even though a path was
    /// typed.
    /// </summary>
    [Theory]
    [InlineData("radioButtonFF1", 2, "/srv/fritz")]
    [InlineData("radioButtonWF", 4, "")]
    public void EachChoiceSavesItsFaxServerType(string choice, int type, string savedPath)
    {
      OnOwnThread(() =>
      {
        Choose(choice, "/srv/fritz");
        Private.Call(_view, "SaveSettings");
        Assert.Equal(type, FaxManager.Load().FaxSrvType);
        Assert.Equal(savedPath, FaxManager.Load().FritzFaxPath);
      });
    }
  }
}
