using System;
using System.IO;
using Config.Settings;
using Xunit;

// The settings files, the registry and the service table are shared by the whole process.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
  /// <summary>
  /// Sets a settings file aside for the time of a test and puts it back after, so that tests
  /// start without it and leave the machine's own settings as they were.
  /// </summary>
  public sealed class SettingsFiles : IDisposable
  {
    private readonly string[] _names;

    public SettingsFiles(params string[] names)
    {
      Machine.Prepare();
      Directory.CreateDirectory(Machine.Settings);
      _names = names;
      foreach (string name in names)
      {
        // A backup left by an aborted run is the machine's own file; the file beside it is not.
        if (File.Exists(Backup(name))) File.Delete(Path(name));
        else if (File.Exists(Path(name))) File.Move(Path(name), Backup(name));
      }
    }

    public static string Path(string name)
    {
      return Machine.Settings + name;
    }

    /// <summary>
    /// Where the machine's file waits: a name that the programs' searches, such as the setup's
    /// "settings_video*", do not find.
    /// </summary>
    private static string Backup(string name)
    {
      return Machine.Settings + "testbackup." + name;
    }

    public void Dispose()
    {
      foreach (string name in _names)
      {
        File.Delete(Path(name));
        if (File.Exists(Backup(name))) File.Move(Backup(name), Path(name));
      }
    }
  }
}

namespace Tests
{
  /// <summary>
  /// What the programs find on an installed system: the stand-in programs (sc.exe and the
  /// product's own) on the PATH, and %windir%.
  /// </summary>
  public static class Machine
  {
    public static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;

    /// <summary>
    /// The settings folder, as ArchiveFolder.Settings names it, reached without touching
    /// ArchiveFolder: that loads the installation which it keeps for the whole process.
    /// </summary>
    public static readonly string Settings = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\SYSALIN\Archive\Configuration\";

    /// <summary>
    /// The folder of every test archive, one at a time.
    /// </summary>
    public static readonly string ArchiveDir = Path.Combine(Path.GetTempPath(), "archive-" + System.Diagnostics.Process.GetCurrentProcess().Id) + Path.DirectorySeparatorChar;

    private static bool _prepared;

    /// <summary>
    /// Prepares the process once, before its first settings: the UI culture, the PATH, %windir%
    /// and the installation that ArchiveFolder keeps.
    /// </summary>
    public static void Prepare()
    {
      if (_prepared) return;
      _prepared = true;
      // The programs speak German; the FRITZ!fax choices and the VDDS menu are there only then.
      System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = new System.Globalization.CultureInfo("de-DE");
      Environment.SetEnvironmentVariable("PATH", Bin + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
      Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "windir"));
      Environment.SetEnvironmentVariable("windir", Path.Combine(Path.GetTempPath(), "windir"));
      // ArchiveFolder is touched first here and keeps the installation of the test archives' folder.
      new TestArchive().Dispose();
    }

    /// <summary>
    /// A value of the registry, read with a key that is closed at once: Mono's registry reads a
    /// key's file anew, after another process changed it, only once this process has closed it.
    /// </summary>
    public static object Value(string path, string name, Microsoft.Win32.RegistryKey hive = null)
    {
      using (Microsoft.Win32.RegistryKey key = (hive ?? Microsoft.Win32.Registry.LocalMachine).OpenSubKey(path))
      {
        return key.GetValue(name, null, Microsoft.Win32.RegistryValueOptions.DoNotExpandEnvironmentNames);
      }
    }

    /// <summary>
    /// Runs the action on a thread of its own, for forms that request Application.Exit: the
    /// request stays in that thread's message queue instead of ending the next test's dialogs.
    /// </summary>
    public static void OnOwnThread(Action action)
    {
      Exception failure = null;
      System.Threading.Thread thread = new System.Threading.Thread(() =>
      {
        try
        {
          action();
        }
        catch (Exception e)
        {
          failure = e;
        }
      });
      thread.SetApartmentState(System.Threading.ApartmentState.STA);
      thread.Start();
      thread.Join();
      if (failure != null) System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(failure).Throw();
    }
  }
}

namespace Tests
{
  using System.Collections.Generic;
  using System.Linq;
  using System.Reflection;
  using Microsoft.Win32;

  /// <summary>
  /// An installation of the archive in a folder of its own: the installation, database, client
  /// and tracer settings point into it, and the database server stand-in keeps its SQLite file
  /// there. The settings files and the registry of the machine are put back after.
  /// </summary>
  public sealed class TestArchive : IDisposable
  {
    private readonly SettingsFiles _files;
    private readonly RegistryAsFound _registry = new RegistryAsFound();

    public TestArchive(ProductID product = ProductID.ValvivexPacs, bool printPreview = true, eInstallType type = eInstallType.ALL)
    {
      _files = new SettingsFiles("settings_installation.xml", "settings_dbserver.xml", "settings_client.xml", "settings_tracer.xml");
      Directory.CreateDirectory(Dir);
      // Saved where the settings are without touching ArchiveFolder, which loads it when first touched.
      new Installation
      {
        PathToXmlFile = Machine.Settings, ProductName = "VALVIVEX Archive", ProductVersion = "5.5.0.21198", ProductID = (ushort)product, InstallType = type,
        ServerName = Environment.MachineName, InstallDir = Dir, TempDir = Dir + "Tmp", CommonSharedFolder = Dir + "CGPACS/", SetupSharedFolder = Dir + "Setup/"
      }.Save();
      new DBServer { DBConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + DbFile }.Save();
      new Client { IsPrintPreviewActive = printPreview }.Save();
      new ArchiveTracer { TracerFilePath = Dir }.Save();
    }

    public string Dir
    {
      get { return Machine.ArchiveDir; }
    }

    public string DbFile
    {
      get { return Dir + "archive.db"; }
    }

    /// <summary>
    /// Rows of a statement on the database of the stand-in, through the DTQ client stand-in.
    /// </summary>
    public List<object[]> Query(string sql)
    {
      return new Archive.DbClient.DbQuery().Select(sql);
    }

    public void Dispose()
    {
      _files.Dispose();
      _registry.PutBack();
      Directory.Delete(Dir, true);
    }
  }

  /// <summary>
  /// The keys and values of Mono's registry in the hives that the programs write, as they were
  /// found. PutBack removes the keys and values added since and gives the others their values.
  /// </summary>
  public sealed class RegistryAsFound
  {
    private static readonly RegistryKey[] Hives = { Registry.LocalMachine, Registry.ClassesRoot };

    // Mono keeps key names in lower case, and value names as they are written.
    private readonly Dictionary<string, Dictionary<string, Tuple<object, RegistryValueKind>>> _keys =
      new Dictionary<string, Dictionary<string, Tuple<object, RegistryValueKind>>>(StringComparer.OrdinalIgnoreCase);

    public RegistryAsFound()
    {
      foreach (RegistryKey hive in Hives) Read(hive, hive.Name);
    }

    private void Read(RegistryKey key, string path)
    {
      _keys[path] = key.GetValueNames().ToDictionary(name => name,
        name => Tuple.Create(key.GetValue(name, null, RegistryValueOptions.DoNotExpandEnvironmentNames), key.GetValueKind(name)));
      foreach (string name in key.GetSubKeyNames())
      {
        using (RegistryKey subKey = key.OpenSubKey(name)) Read(subKey, path + @"\" + name);
      }
    }

    public void PutBack()
    {
      foreach (RegistryKey hive in Hives)
      {
        foreach (string path in _keys.Keys.Where(path => path.StartsWith(hive.Name + @"\")))
        {
          hive.CreateSubKey(path.Substring(hive.Name.Length + 1)).Close();
        }
        PutBack(hive, hive.Name);
        hive.Flush();
      }
    }

    private void PutBack(RegistryKey key, string path)
    {
      Dictionary<string, Tuple<object, RegistryValueKind>> values = _keys[path];
      foreach (string name in key.GetValueNames().Where(name => !values.ContainsKey(name))) key.DeleteValue(name);
      foreach (var value in values) key.SetValue(value.Key, value.Value.Item1, value.Value.Item2);
      foreach (string name in key.GetSubKeyNames())
      {
        if (!_keys.ContainsKey(path + @"\" + name)) key.DeleteSubKeyTree(name);
        else using (RegistryKey subKey = key.OpenSubKey(name, true)) PutBack(subKey, path + @"\" + name);
      }
    }
  }

  /// <summary>
  /// Private members of the programs' forms, which the tests reach as the designer's event
  /// wiring does.
  /// </summary>
  public static class Private
  {
    private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

    public static T Get<T>(object target, string field)
    {
      return (T)Field(target.GetType(), field).GetValue(target);
    }

    public static void Set(object target, string field, object value)
    {
      Field(target.GetType(), field).SetValue(target, value);
    }

    /// <summary>
    /// Clicks the button as its designer wiring sees a click, also while its window is still
    /// being mapped, when PerformClick would ignore it.
    /// </summary>
    public static void Click(object button)
    {
      Call(button, "OnClick", EventArgs.Empty);
    }

    public static object Call(object target, string method, params object[] args)
    {
      Type type = target as Type ?? target.GetType();
      for (; type != null; type = type.BaseType)
      {
        foreach (MethodInfo info in type.GetMethods(Flags | BindingFlags.DeclaredOnly))
        {
          if (info.Name == method && info.GetParameters().Length == args.Length)
          {
            try
            {
              return info.Invoke(target is Type ? null : target, args);
            }
            catch (TargetInvocationException e)
            {
              throw e.InnerException;
            }
          }
        }
      }
      throw new MissingMethodException(method);
    }

    private static FieldInfo Field(Type type, string name)
    {
      for (; type != null; type = type.BaseType)
      {
        FieldInfo info = type.GetField(name, Flags);
        if (info != null) return info;
      }
      throw new MissingFieldException(name);
    }
  }
}

namespace Tests
{
  using System.Collections.Generic;
  using System.Windows.Forms;

  /// <summary>
  /// Answers the message boxes that the forms show while it exists, as a user would, and keeps
  /// their texts. It must be made on the thread that shows them.
  /// </summary>
  public sealed class MessageBoxes : IDisposable
  {
    private readonly Timer _timer = new Timer { Interval = 50 };

    public MessageBoxes(DialogResult answer = DialogResult.OK)
    {
      _timer.Tick += (sender, e) =>
      {
        foreach (Form form in Application.OpenForms)
        {
          if (form.GetType().Name == "MessageBoxForm")
          {
            Shown.Add(Private.Get<string>(form, "msgbox_text"));
            form.DialogResult = answer;
            return;
          }
          if (_dialogs.ContainsKey(form.GetType()) && form.Visible)
          {
            // The answer runs after this tick, so that the dialogs it opens get their answers too.
            Action<Form> answerDialog = _dialogs[form.GetType()];
            _dialogs.Remove(form.GetType());
            form.BeginInvoke(answerDialog, form);
            return;
          }
        }
      };
      _timer.Start();
    }

    private readonly Dictionary<Type, Action<Form>> _dialogs = new Dictionary<Type, Action<Form>>();

    /// <summary>
    /// Answers the next dialog of the type as the action does.
    /// </summary>
    public MessageBoxes Answer<TForm>(Action<TForm> answer) where TForm : Form
    {
      _dialogs[typeof(TForm)] = form => answer((TForm)form);
      return this;
    }

    public List<string> Shown { get; } = new List<string>();

    public void Dispose()
    {
      _timer.Dispose();
    }
  }
}
