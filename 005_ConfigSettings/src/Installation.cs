using System;

namespace Config.Settings
{
  /// <summary>
  /// Kind of installation on this computer.
  /// </summary>
  public enum eInstallType
  {
    NONE = 0,
    SERVER,
    CLIENT,
    ALL,
    DTQ
  }

  /// <summary>
  /// Product of the installation; Installation.ProductID holds the number.
  /// </summary>
  public enum ProductID
  {
    Dicom = 1,
    ValvivexPacs = 2,
    Moviestar = 3,
    ValvivexAlting = 4,
    ValvivexStandard = 5,
    ValvivexLight = 6,
    MVZOwnMed = 7
  }

  /// <summary>
  /// Settings of the installation: product, type, server and folders.
  /// </summary>
  [Serializable]
  public class Installation : SettingsBase
  {
    /// <summary>
    /// File name for serialization.
    /// </summary>
    private static string XmlFileName = @"settings_installation.xml";

    public string ProductName { get; set; } = "";
    public string ProductVersion { get; set; } = "";
    public string ProductTitle { get; set; } = "";
    public string ProductLanguage { get; set; } = "";
    public ushort ProductID { get; set; }
    public eInstallType InstallType { get; set; } = eInstallType.NONE;
    public string ServerName { get; set; } = "";
    public string InstallDir { get; set; } = "";
    public string TempDir { get; set; } = "";
    public string CommonSharedFolder { get; set; } = "";
    public string SetupSharedFolder { get; set; } = "";
    public string DBSrvName { get; set; } = "";
    public string DicomSrvName { get; set; } = "";
    public string DocSrvName { get; set; } = "";

    /// <summary>
    /// Load settings from settings_installation.xml.
    /// </summary>
    public static Installation Load()
    {
      return LoadXml<Installation>(XmlFileName);
    }

    /// <summary>
    /// Save settings to settings_installation.xml.
    /// </summary>
    public void Save()
    {
      SaveXml(XmlFileName);
    }
  }
}
