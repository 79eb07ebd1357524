using Config.WinAPIHelper;
using Config.Settings;
using Microsoft.Win32;
using System;
using System.IO;

namespace Config.Setup {
  public struct AISInfo {
    public string appName;
    public bool bEACOMAutostart;
    public bool bOEM2ANSI;
    public bool bNotification;
    public bool bHasOwnComPath;
    /// <summary>
    /// Fills the structure.
    /// </summary>
    /// <param name="name">The name of the AIS.</param>
    /// <param name="autostart">if set to <c>true</c> [eAcom should be started].</param>
    /// <param name="oem2ansi">if set to <c>true</c> [convert OEM to Windows ANSI character set].</param>
    /// <param name="notify">if set to <c>true</c> [wait for system messages].</param>
    /// <param name="hasCOM">if set to <c>true</c> AIS has its own command path.</param>
    public void Fill(string name, bool autostart, bool oem2ansi, bool notify, bool hasCOM) {
      appName = name;
      bEACOMAutostart = autostart;
      bOEM2ANSI = oem2ansi;
      bNotification = notify;
      bHasOwnComPath = hasCOM;
    }
  }
  /// <summary>
  /// Create settings for eAmed
  /// </summary>
  public class eAmed {
    const string AIS_ARCOS = "ARCOS";
    const string AIS_ZVG = "Zahnarztrechner";
    const string AIS_CD3 = "CD3";
    const string AIS_Highdent = "Highdent";
    const string SubFolder = @"Client\EACOM\";
    const string IniFileName = "eamed.ini";

    private AISInfo ais;
    private IniEdit ini;
    private Installation inst;

    /// <summary>
    /// Initializes a new instance of the <see cref="eAmed"/> class.
    /// </summary>
    public eAmed() {
      inst = Installation.Load();
      ini = new IniEdit(Environment.GetEnvironmentVariable("windir") + @"\" + IniFileName);

      // Defaults used when no program is detected: notification on and no own command path, so all
      // three file keys get written. appName stays null.
      ais.bEACOMAutostart = false;
      ais.bOEM2ANSI = false;
      ais.bNotification = true;
      ais.bHasOwnComPath = false;
    }

    /// <summary>
    /// Creates the eamed.ini.
    /// </summary>
    public void CreateEamedIni() {
      // Nothing is written when the installation record is not valid.
      if (!inst.Valid) return;
      // Checks run in this order and each match overwrites all flags, so the last detected program
      // wins (ARCOS over CD3 over Highdent over ZVG).
      CheckZVG();
      CheckHighdent();
      CheckCD3();
      CheckARCOS();

      string eACOMPath = inst.InstallDir + @"Client\EACOM\tmp\";

      ini.Section = "eAMed";
      ini.WriteKey("eAComPfad", IO.LongPathToShortPath(inst.InstallDir + @"Client\EACOM\eACom.exe"));
      ini.WriteKey("eAmedVersion", inst.ProductVersion);
      if (!ini.Valid) {
        // Flags are stored as "1" or "0".
        ini.WriteKey("AllUpcase", "0");
        ini.WriteKey("OEMtoAnsi", ais.bOEM2ANSI ? "1" : "0");
        ini.WriteKey("WaitForChangeNotification", ais.bNotification ? "1" : "0");
      }
      if (!ais.bHasOwnComPath) {
        // Written before eACOMPath may be replaced below, so the index file always stays in the
        // install's tmp folder.
        ini.WriteKey("IntegrationsDatei", IO.LongPathToShortPath(eACOMPath) + "index.txt");
        if (ais.appName == AIS_ARCOS) {
          eACOMPath = @"c:\eamed\Archive\eACom\";
        }
        eACOMPath = IO.LongPathToShortPath(eACOMPath);
        // File names are appended directly, so the converted path must keep its trailing
        // backslash.
        ini.WriteKey("KommandoDatei", eACOMPath + "kommando.txt");
        ini.WriteKey("AntwortDatei", eACOMPath + "antwort.txt");
      }
    }

    /// <summary>
    /// Deletes the eAMed ini.
    /// </summary>
    private void DeleteEamedIni() {
      // A missing or locked file is ignored.
      try {
        System.IO.File.Delete(Environment.GetEnvironmentVariable("windir") + @"\eamed.ini");
      } catch (Exception) {
      }
    }

    /// <summary>
    /// Does the ZVG exists.
    /// </summary>
    private void CheckZVG() {
      string regPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\ZVG-ZahnarztRechner";
      try {
        // OpenSubKey returns null when the key is missing; the resulting exception is caught and
        // the defaults are kept.
        using (RegistryKey key = Registry.LocalMachine.OpenSubKey(regPath)) {
          regPath = (string)key.GetValue("DisplayName", "");
        }
        if (regPath.Length > 0) {
          ais.appName = AIS_ZVG;
          ais.bEACOMAutostart = true;
          ais.bOEM2ANSI = true;
          ais.bNotification = false;
          ais.bHasOwnComPath = false;
        }
      } catch (Exception) {
      }
    }

    /// <summary>
    /// Does highdent exists.
    /// </summary>
    private void CheckHighdent() {
      if (System.IO.File.Exists(@"C:\hdwfw\hdconf\Highdent.ini")) {
        ais.appName = AIS_Highdent;
        ais.bEACOMAutostart = true;
        ais.bOEM2ANSI = true;
        ais.bNotification = false;
        ais.bHasOwnComPath = false;
      }
    }

    /// <summary>
    /// Checks the CD3 binary.
    /// </summary>
    private void CheckCD3() {
      if (System.IO.File.Exists(@"C:\CDS\cd3cnf95\cd3conf.exe")) {
        ais.appName = AIS_CD3;
        ais.bEACOMAutostart = false;
        ais.bOEM2ANSI = false;
        ais.bNotification = false;
        ais.bHasOwnComPath = true;
      }
    }

    /// <summary>
    /// Does the Arcos AIS exists.
    /// </summary>
    private void CheckARCOS() {
      string ArcosRegisterPath = @"SOFTWARE\InterSystems\Cache\Configurations";
      string CacheDir = @"CACHE\Directory";
      string OnMedDir = @"OnMed\Directory";
      string ArcosDir = @"Arcos\Directory";
      try {
        Microsoft.Win32.RegistryKey directoryKey = null;
        // The first existing configuration key is used, tried as CACHE, then OnMed, then Arcos.
        Microsoft.Win32.RegistryKey configurationsKey = Registry.LocalMachine.OpenSubKey(ArcosRegisterPath);
        if (configurationsKey != null) {
          directoryKey = configurationsKey.OpenSubKey(CacheDir);
          if (directoryKey == null) {
            directoryKey = configurationsKey.OpenSubKey(OnMedDir);
          }
          if (directoryKey == null) {
            directoryKey = configurationsKey.OpenSubKey(ArcosDir);
          }
          if (directoryKey != null) {
            string s = (string)directoryKey.GetValue("arcos", "");
            directoryKey.Close();
            // The "arcos" value must name an existing file. A missing value reads as "", which
            // File.Exists rejects.
            if (System.IO.File.Exists(s)) {
              ais.appName = AIS_ARCOS;
              ais.bEACOMAutostart = true;
              ais.bOEM2ANSI = true;
              ais.bNotification = false;
              // CreateEamedIni writes the command and answer files of ARCOS, in its eACom folder.
              ais.bHasOwnComPath = false;

            }
          }
          configurationsKey.Close();
        }
      } catch (Exception) {
      }
    }
  }
}
