using System;
using System.Drawing.Text;
using System.IO;
using System.Windows.Forms;
using System.Resources;
using Config.WinAPIHelper;

namespace Config.Setup
{
    /// <summary>
    /// update procedures for moviestar 516
    /// </summary>
    internal class Update_Mov_516 : UpdateInstallation
    {
        public Update_Mov_516(bool isServer, FormMain fm)
            :base(isServer, fm)
        { }

        /// <summary>
        /// Returns true when the new proxy config is already valid or once both services have
        /// started; any failure is logged and gives false.
        /// </summary>
        public bool ConfigureDicomProxy()
        {
            try
            {
                // The old proxy service must be removed before the new services are set up; the
                // wait is capped at 10 seconds.
                System.Diagnostics.Process process = System.Diagnostics.Process.Start(ArchiveInstallation._inst.InstallDir + "Server\\DcmSrv\\MWLServer\\Services\\CVservice.exe", "-remove CVServiceProxy");
                if (process == null || !process.WaitForExit(10000))
                    throw new Exception("Failed to remove DICOM Proxy.");

                Microsoft.Win32.RegistryKey hklmKey = Microsoft.Win32.Registry.LocalMachine;
                // The autostart entry is deleted from both the 32-bit and the 64-bit Run key, and
                // a missing value is not an error. A system without the 32-bit node has no entry
                // there.
                Microsoft.Win32.RegistryKey runKey = hklmKey.OpenSubKey("SOFTWARE\\WOW6432Node\\Microsoft\\Windows\\CurrentVersion\\Run", true);
                runKey?.DeleteValue("CG PACS DICOM Proxy", false);
                runKey?.Close();
                runKey = hklmKey.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
                runKey.DeleteValue("CG PACS DICOM Proxy", false);
                runKey.Close();

                Valvivex.Archive.Dicom.Proxy.ProxyConfig cfg = Valvivex.Archive.Dicom.Proxy.ProxyConfig.Load();
                // A valid config means migration already ran, so the settings are not migrated
                // again and the services are not touched.
                if (cfg.Valid)
                    return true;

                string dicomProxyDir = Path.Combine(ArchiveInstallation._inst.InstallDir, "Server\\DcmSrv\\DicomProxy");

                process = System.Diagnostics.Process.Start(Path.Combine(dicomProxyDir, "Migrate.DicomPortalSettings.exe"));
                if (process == null || !process.WaitForExit(10000))
                    throw new Exception("Failed to migrate dicom portal settings.");

                // change the start option first so the service cannot start before the app is ready
                ConfigService.ChangeServiceStartOption(DicomSettings.DicomSettingsView.serviceNameDicomProxy, true, false);

                // start the master server first, then the proxy
                ConfigService.ChangeServiceStartOption(DicomSettings.DicomSettingsView.serviceNameDicomMasterServer, true, false);

                // The master server has to be running before the proxy starts; each start is given
                // 2 as its second argument.
                if (!ConfigService.StartService(DicomSettings.DicomSettingsView.serviceNameDicomMasterServer, 2))
                    throw new Exception("Failed to start " + DicomSettings.DicomSettingsView.serviceNameDicomMasterServer + ".");

                if (!ConfigService.StartService(DicomSettings.DicomSettingsView.serviceNameDicomProxy, 2))
                    throw new Exception("Failed to start " + DicomSettings.DicomSettingsView.serviceNameDicomProxy + ".");

                return true;
            }
            catch (Exception e) { ArchiveInstallation.WriteLog(e); }

            return false;
        }
    }
}
