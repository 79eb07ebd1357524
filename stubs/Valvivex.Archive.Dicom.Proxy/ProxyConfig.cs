// Stand-in for the product's DICOM proxy library: its configuration, which the migration of the
// DICOM portal settings writes to settings_dicomproxy.xml in the settings folder. Valid tells
// whether it has been written.
using System.IO;
using Config.Settings;

namespace Valvivex.Archive.Dicom.Proxy
{
  public class ProxyConfig
  {
    public bool Valid { get; private set; }

    public static ProxyConfig Load()
    {
      return new ProxyConfig { Valid = File.Exists(ArchiveFolder.Settings + "settings_dicomproxy.xml") };
    }
  }
}
