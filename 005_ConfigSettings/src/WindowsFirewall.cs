using System;
using System.Collections.Generic;

namespace Config.Settings
{
  /// <summary>
  /// A program that the Windows Firewall lets through.
  /// </summary>
  public class FirewallApp
  {
    public string Name = "";
    public string Path = "";
  }

  /// <summary>
  /// Exceptions of the Windows Firewall for the archive's programs.
  /// </summary>
  [Serializable]
  public class WindowsFirewall : SettingsBase
  {
    /// <summary>
    /// File name for serialization.
    /// </summary>
    private static string XmlFileName = @"settings_firewall.xml";

    public List<FirewallApp> Apps { get; set; } = new List<FirewallApp>();

    /// <summary>
    /// Load settings from settings_firewall.xml.
    /// </summary>
    public static WindowsFirewall Load()
    {
      return LoadXml<WindowsFirewall>(XmlFileName);
    }

    /// <summary>
    /// Save settings to settings_firewall.xml.
    /// </summary>
    public void Save()
    {
      SaveXml(XmlFileName);
    }
  }
}
