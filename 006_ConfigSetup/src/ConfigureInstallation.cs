using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using CGPACS_DBSrv;
using Config.Settings;
using Config.WinAPIHelper;
using Microsoft.Win32;

namespace Config.Setup
{
    /// <summary>
    /// Configuration steps of the setup that the automated installation, the update, the menus and
    /// the command-line switches share.
    /// </summary>
    internal static class ConfigureInstallation
    {
        /// <summary>
        /// Kinds of the server table: the database and the document server of the installation.
        /// </summary>
        private const int DatabaseServerKind = 0;
        private const int DocumentServerKind = 1;
        private const int ServerTablePassId = 29121969;
        private const string ShellExtensionClsid = "{6C2B8F0D-57A4-4E4B-9F1C-3D0A6B2E71C5}";
        private const string ShellExtensionDll = "ArchiveShellExt.dll";

        [DllImport("Permission.dll", EntryPoint = "SetAccessRightsAtOnce", SetLastError = false)]
        private static extern bool SetAccessRightsAtOnce(string appID);

        /// <summary>
        /// Deletes the settings that a new installation creates and creates them anew from the
        /// installation: the client settings, and the server settings on a server.
        /// </summary>
        public static void RecreateSettings(Installation inst, InstallationProperties props)
        {
            bool isServer = inst.InstallType == eInstallType.SERVER || inst.InstallType == eInstallType.ALL;
            string[] files = { "settings_client.xml", "settings_datasource.xml", "settings_video_tpl.xml", "settings_scanner_tpl.xml",
                               "settings_footswitch.xml", "settings_faxserver.xml", "settings_dicomviewer.xml", "settings_medicaldisk.xml" };
            string[] serverFiles = { "settings_dicomserver.xml", "settings_documentserver.xml", "settings_dbserver.xml", "settings_inboxoptimizer.xml" };
            foreach (string file in isServer ? files.Concat(serverFiles) : files)
            {
                File.Delete(ArchiveFolder.Settings + file);
            }

            NewInstallation newInst = new NewInstallation(null);
            newInst.InstallationSettings = inst;
            newInst.InstallationProps = props;
            newInst.CreateEmptyClientXmlSettings();
            newInst.InitClientXmlSettings();
            if (isServer)
            {
                newInst.CreateEmptyServerXmlSettings();
                newInst.InitServerXmlSettings(props);
            }
        }

        /// <summary>
        /// Lets the archive's programs through the Windows Firewall; false when the firewall is off.
        /// </summary>
        public static bool WindowsFirewall()
        {
            using (Firewall.ConfigureFirewall cf = new Firewall.ConfigureFirewall())
            {
                if (!cf.IsConnected) return false;
                cf.SetAllFirewallEntries();
                return true;
            }
        }

        public static void CleanWindowsFirewall()
        {
            using (Firewall.ConfigureFirewall cf = new Firewall.ConfigureFirewall())
            {
                if (cf.IsConnected) cf.RemoveAllFirewallEntries();
            }
        }

        /// <summary>
        /// Enters the database and the document server of the installation in the server table;
        /// an update first removes the other computers of those kinds.
        /// </summary>
        public static bool UpdateServerTable(Installation inst, bool update)
        {
            try
            {
                IArchiveSystemConfig config = new CDBServerClass();
                config.PassId(ServerTablePassId);
                foreach (int kind in new[] { DatabaseServerKind, DocumentServerKind })
                {
                    string computer = kind == DatabaseServerKind ? inst.DBSrvName : inst.DocSrvName;
                    if (update && config.ServerName(kind) is string[] names)
                    {
                        foreach (string name in names)
                        {
                            if (string.Compare(name, computer, true) != 0) config.RemoveServerInformation(kind, name);
                        }
                    }
                    config.UpdateServerInformation(kind, computer, inst.ProductVersion, OS.WindowsVersionString(), Environment.OSVersion.Version.ToString());
                }
                return true;
            }
            catch (Exception ex)
            {
                ArchiveInstallation.WriteLog("Error in 'UpdateServerTable'.");
                ArchiveInstallation.WriteLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Start menu shortcut to the setup of the archive's printer on the setup share.
        /// </summary>
        public static void CreateLinkToPrinterSetup()
        {
            CreateLink("Archivdrucker einrichten.lnk", @"Tools\Printer\", "Setup.exe", "Richtet den Drucker des Archivs ein.");
        }

        public static void CreateLinkToSmartImportSetup()
        {
            CreateLink("SmartImport einrichten.lnk", @"Tools\SmartImport\", "Setup.exe", "Richtet den SmartImport des Archivs ein.");
        }

        /// <summary>
        /// Registers the Explorer extension of the archive in the folder: its class and the
        /// context menu of all files, as its own registration does.
        /// </summary>
        public static bool InstallShellExtension(string pathDir)
        {
            try
            {
                using (RegistryKey server = Registry.ClassesRoot.CreateSubKey(@"CLSID\" + ShellExtensionClsid + @"\InprocServer32"))
                {
                    server.SetValue("", pathDir + ShellExtensionDll);
                    server.SetValue("ThreadingModel", "Apartment");
                }
                using (RegistryKey handler = Registry.ClassesRoot.CreateSubKey(@"*\shellex\ContextMenuHandlers\ArchiveShellExt"))
                {
                    handler.SetValue("", ShellExtensionClsid);
                }
                return true;
            }
            catch (Exception ex)
            {
                ArchiveInstallation.WriteLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Opens the COM servers of the client programs to the archive's users.
        /// </summary>
        public static bool WriteCOMClientPermissions(ProductID product)
        {
            return WriteCOMPermissions(product == ProductID.Moviestar ? "Moviestar.exe" : "PraxisArchiv.exe");
        }

        public static bool WriteCOMServerPermissions()
        {
            return WriteCOMPermissions("DBSrv.exe", "DocSrv.exe");
        }

        /// <summary>
        /// Installs the SCSI pass-through driver for burning media, from the setup share.
        /// </summary>
        public static bool InstallSPTDDriver()
        {
            string installer = ArchiveFolder.Setup + @"bin\SPTD\SPTDinst.exe";
            try
            {
                using (Process process = Process.Start(new ProcessStartInfo(installer, "add /q") { UseShellExecute = false }))
                {
                    process.WaitForExit();
                    return process.ExitCode == 0;
                }
            }
            catch (Exception ex)
            {
                ArchiveInstallation.WriteLog("Error in 'InstallSPTDDriver'.");
                ArchiveInstallation.WriteLog(ex);
                return false;
            }
        }

        /// <summary>
        /// Sets the access rights of the programs' COM application ids (HKCR\AppID\program).
        /// </summary>
        private static bool WriteCOMPermissions(params string[] programs)
        {
            bool success = true;
            foreach (string program in programs)
            {
                try
                {
                    string appId = (string)Registry.ClassesRoot.OpenSubKey(@"AppID\" + program).GetValue("AppID");
                    success &= SetAccessRightsAtOnce(appId);
                }
                catch (Exception ex)
                {
                    ArchiveInstallation.WriteLog("No COM application id of {0}.", program);
                    ArchiveInstallation.WriteLog(ex);
                    success = false;
                }
            }
            return success;
        }

        private static void CreateLink(string label, string folder, string program, string description)
        {
            try
            {
                string target = ArchiveFolder.Setup + folder;
                string link = ArchiveInstallation.PathToStartMenu() + label;
                if (File.Exists(link))
                {
                    File.Delete(link);
                }
                using (ShellLink sl = new ShellLink())
                {
                    sl.Target = target + program;
                    sl.WorkingDirectory = target;
                    sl.Description = description;
                    sl.DisplayMode = ShellLink.LinkDisplayMode.edmNormal;
                    sl.Save(link);
                }
            }
            catch (Exception ex)
            {
                ArchiveInstallation.WriteLog("Error in 'CreateLink' for {0}.", label);
                ArchiveInstallation.WriteLog(ex);
            }
        }
    }
}
