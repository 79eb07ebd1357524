using System;
using Config.Settings;
using NetFwTypeLib;

namespace Config.Setup.Firewall
{
    /// <summary>
    /// The exceptions of the Windows Firewall for the programs that the firewall settings
    /// (settings_firewall.xml) name.
    /// </summary>
    public class ConfigureFirewall : IDisposable
    {
        private INetFwPolicy2 _policy;
        private readonly WindowsFirewall _settings = WindowsFirewall.Load();

        public ConfigureFirewall()
        {
            try
            {
                _policy = new NetFwPolicy2();
            }
            catch (Exception ex)
            {
                ArchiveInstallation.WriteLog(ex);
            }
        }

        /// <summary>
        /// True when the firewall answers and is switched on, so that its exceptions matter.
        /// </summary>
        public bool IsConnected
        {
            get { return _policy != null && _policy.get_FirewallEnabled(NET_FW_PROFILE_TYPE2_.NET_FW_PROFILE2_ALL); }
        }

        /// <summary>
        /// Lets every program of the settings through, replacing an exception of the same name.
        /// </summary>
        public void SetAllFirewallEntries()
        {
            foreach (FirewallApp app in _settings.Apps)
            {
                INetFwRule rule = new NetFwRule();
                rule.Name = app.Name;
                rule.ApplicationName = app.Path;
                rule.Action = NET_FW_ACTION_.NET_FW_ACTION_ALLOW;
                rule.Direction = NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_IN;
                rule.Enabled = true;
                _policy.Rules.Add(rule);
            }
        }

        public void RemoveAllFirewallEntries()
        {
            foreach (FirewallApp app in _settings.Apps)
            {
                _policy.Rules.Remove(app.Name);
            }
        }

        public void Dispose()
        {
            _policy = null;
        }
    }
}
