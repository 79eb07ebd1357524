/*
 * Tests three helpers: RegEdit, which reads and writes registry values through static by-path
 * calls and through an instance holding an open key; IniEdit, which reads and rewrites INI files;
 * and DirectoryEx, which copies and deletes directory trees. Each test creates its own registry
 * keys, temp file or temp folders and undoes them in a finally block, so later tests start from
 * the same state even when an assertion fails.
 */
using System;
using System.IO;
using Config.WinAPIHelper;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
  public class WinAPIHelperTests
  {
    [Fact]
    public void RegEditReadsAndWritesMonosRegistry()
    {
      const string path = @"SOFTWARE\SYSALIN\RegEditTest";
      // This is constructed before any registry change, and its PutBack runs in finally.
      RegistryAsFound found = new RegistryAsFound();
      Registry.LocalMachine.CreateSubKey(path + @"\Sub").Close();
      try
      {
        RegEdit.WriteRegistryValueInKey(eRegHive.HKLM, path, "ServerName", "SRV1");
        RegEdit.WriteRegistryValueInKeyAsDword(eRegHive.HKLM, path, "Port", 1269);
        Assert.Equal("SRV1", RegEdit.RegValue(eRegHive.HKLM, path, "ServerName"));
        // The overload without a hive argument is expected to read the value written under HKLM.
        Assert.Equal(1269, RegEdit.RegValueAsInt(path, "Port"));

        using (RegEdit reg = new RegEdit(eRegHive.HKLM, path, false))
        {
          // On a missing value in the open key, the call returns "". In an existing subkey it
          // returns "-1" and sets VALUE_NOT_FOUND. In a missing subkey it returns "" (or -1 for
          // the int form) and sets KEY_NOT_FOUND.
          Assert.Equal("", reg.RegValue("Missing"));
          Assert.Equal("-1", reg.RegValueInSubKey("Missing", "Sub"));
          Assert.Equal(eRegError.VALUE_NOT_FOUND, reg.LastError);
          Assert.Equal("", reg.RegValueInSubKey("Missing", "Nothing"));
          Assert.Equal(eRegError.KEY_NOT_FOUND, reg.LastError);
          Assert.Equal(-1, reg.RegValueInSubKeyAsInt("Port", "Nothing"));
          Assert.Equal(eRegError.KEY_NOT_FOUND, reg.LastError);

          // Writes through the key opened read-only, to a subkey, and by path while a key is open.
          reg.WriteRegistryValue("ServerName", "SRV2");
          reg.WriteRegistryValue("ServerName", "SRV3", "Sub");
          // The write to Sub leaves the open key's own value at SRV2.
          Assert.Equal("SRV2", reg.RegValue("ServerName"));
          reg.WriteRegistryValueInKey(path + @"\Sub", "Port", "1270");
        }
        Assert.Equal("SRV2", RegEdit.RegValue(path, "ServerName"));
        Assert.Equal("SRV3", RegEdit.RegValue(path + @"\Sub", "ServerName"));
        Assert.Equal("1270", RegEdit.RegValue(path + @"\Sub", "Port"));
        using (RegEdit reg = new RegEdit(eRegHive.HKLM, path, true))
        {
          reg.DeleteRegistryValue("Port");
          // After deletion the int read gives 0, unlike the -1 for a missing subkey.
          Assert.Equal(0, reg.RegValueAsInt("Port"));
        }
        // Opening a key that does not exist throws rather than yielding an unusable object.
        Assert.Throws<ArgumentException>(() => new RegEdit(eRegHive.HKLM, path + @"\Nothing", false));
        // Sharing a missing folder returns false instead of throwing.
        Assert.False(SharedFolder.Create(Path.Combine(Path.GetTempPath(), "NoSuchFolder"), "NoShare"));
      }
      finally
      {
        found.PutBack();
      }
    }

    [Fact]
    public void IniEditReadsWritesAndDeletesSectionsAndKeys()
    {
      string file = Path.GetTempFileName();
      File.WriteAllLines(file, new[] { "[PVS]", "Archiv=PVS_ARCHIV", "", "[PVS_ARCHIV]", "NAME=Archiv", "PORT=12" });
      try
      {
        // Section and key names match regardless of case, so "pvs" finds [PVS] and ARCHIV finds
        // Archiv.
        IniEdit ini = new IniEdit(file, "pvs");
        Assert.True(ini.Valid);
        Assert.Equal("PVS_ARCHIV", ini.ReadKey("ARCHIV"));
        Assert.Equal("Archiv", ini.ReadKeyInSection("name", "PVS_ARCHIV"));
        Assert.Equal(12, new IniEdit(file, "PVS_ARCHIV").ReadKeyAsInt("PORT"));
        // NAME exists only in PVS_ARCHIV, so reading it from the default section gives 0.
        Assert.Equal(0, ini.ReadKeyAsInt("NAME"));

        ini.WriteKey("ARCHIV", "OTHER");
        ini.WriteKey("NAME1", "BVS_ARCHIV");
        ini.WriteKeyInSection("VERSION", "1.3", "BVS");
        // An updated key keeps its original spelling. A new key goes after the section's last key,
        // before the blank line, and a new section is appended at the end of the file with no
        // blank line.
        Assert.Equal(new[] { "[PVS]", "Archiv=OTHER", "NAME1=BVS_ARCHIV", "", "[PVS_ARCHIV]", "NAME=Archiv", "PORT=12", "[BVS]", "VERSION=1.3" },
          File.ReadAllLines(file));

        ini.DeleteKeyInSection("NAME1", "PVS");
        ini.DeleteSection("PVS_ARCHIV");
        Assert.Equal("", ini.ReadKeyInSection("NAME", "PVS_ARCHIV"));
        // DeleteSection removes the header and its keys, but the blank line before it stays.
        Assert.Equal(new[] { "[PVS]", "Archiv=OTHER", "", "[BVS]", "VERSION=1.3" }, File.ReadAllLines(file));

        // A missing file yields Valid false instead of an exception.
        Assert.False(new IniEdit(file + ".missing").Valid);
      }
      finally
      {
        File.Delete(file);
      }
    }

    [Fact]
    public void DirectoryExCopiesOverReadOnlyFilesAndDeletesByPattern()
    {
      // The fixed folder name under the temp path is removed in finally.
      string root = Path.Combine(Path.GetTempPath(), "DirectoryExTest");
      string source = Path.Combine(root, "src"), target = Path.Combine(root, "dst");
      Directory.CreateDirectory(Path.Combine(source, "bin"));
      File.WriteAllText(Path.Combine(source, "bin", "a.msi"), "new");
      File.SetAttributes(Path.Combine(source, "bin", "a.msi"), FileAttributes.ReadOnly);
      Directory.CreateDirectory(Path.Combine(target, "bin"));
      File.WriteAllText(Path.Combine(target, "bin", "a.msi"), "old");
      File.SetAttributes(Path.Combine(target, "bin", "a.msi"), FileAttributes.ReadOnly);
      File.WriteAllText(Path.Combine(target, "b.exe"), "");
      try
      {
        // Both the source and target copies are read-only, so the copy must overwrite a read-only
        // target.
        DirectoryEx.Copy(source, target, true);
        Assert.Equal("new", File.ReadAllText(Path.Combine(target, "bin", "a.msi")));
        Assert.False(new FileInfo(Path.Combine(target, "bin", "a.msi")).IsReadOnly);
        Assert.Throws<DirectoryNotFoundException>(() => DirectoryEx.Copy(Path.Combine(root, "none"), target, true));

        DirectoryEx.DeleteFiles(target, "*.exe");
        Assert.False(File.Exists(Path.Combine(target, "b.exe")));
        // Deleting a directory that does not exist is expected to pass without an exception.
        DirectoryEx.Delete(Path.Combine(root, "none"));
        DirectoryEx.Delete(source);
        Assert.False(Directory.Exists(source));
      }
      finally
      {
        DirectoryEx.Delete(root);
      }
    }
  }
}
