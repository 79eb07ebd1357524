using System;

namespace Config.Settings
{
  /// <summary>
  /// Settings for burning archive media.
  /// </summary>
  [Serializable]
  public class MedicalDisk : SettingsBase
  {
    /// <summary>
    /// File name for serialization.
    /// </summary>
    private static string XmlFileName = @"settings_medicaldisk.xml";

    /// <summary>
    /// Wait until a burn job has finished
    /// </summary>
    public bool WaitBurnJob { get; set; }

    /// <summary>
    /// Parameters handed to the burn job
    /// </summary>
    public string BurnJobParameters { get; set; } = "";

    public string FileVersion { get; set; } = "";

    /// <summary>
    /// Load settings from settings_medicaldisk.xml.
    /// </summary>
    public static MedicalDisk Load()
    {
      return LoadXml<MedicalDisk>(XmlFileName);
    }

    /// <summary>
    /// Save settings to settings_medicaldisk.xml.
    /// </summary>
    public void Save()
    {
      SaveXml(XmlFileName);
    }
  }
}
