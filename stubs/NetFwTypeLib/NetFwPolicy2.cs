// Stand-in for the Windows Firewall (NetFwTypeLib), which this machine lacks: the policy with its
// rules for programs. It keeps them where Windows keeps them, in the registry (Mono's here):
// HKLM\SYSTEM\CurrentControlSet\Services\SharedAccess\Parameters\FirewallPolicy, the rules as
// values of FirewallRules and the on/off switch as EnableFirewall of StandardProfile (on when it
// is missing).
using Microsoft.Win32;

namespace NetFwTypeLib
{
  public enum NET_FW_PROFILE_TYPE2_
  {
    NET_FW_PROFILE2_DOMAIN = 1,
    NET_FW_PROFILE2_PRIVATE = 2,
    NET_FW_PROFILE2_PUBLIC = 4,
    NET_FW_PROFILE2_ALL = 0x7fffffff
  }

  public enum NET_FW_ACTION_
  {
    NET_FW_ACTION_BLOCK = 0,
    NET_FW_ACTION_ALLOW = 1
  }

  public enum NET_FW_RULE_DIRECTION_
  {
    NET_FW_RULE_DIR_IN = 1,
    NET_FW_RULE_DIR_OUT = 2
  }

  public interface INetFwRule
  {
    string Name { get; set; }
    string ApplicationName { get; set; }
    NET_FW_ACTION_ Action { get; set; }
    NET_FW_RULE_DIRECTION_ Direction { get; set; }
    bool Enabled { get; set; }
  }

  public interface INetFwRules
  {
    void Add(INetFwRule rule);
    void Remove(string name);
  }

  public interface INetFwPolicy2
  {
    INetFwRules Rules { get; }
    bool get_FirewallEnabled(NET_FW_PROFILE_TYPE2_ profileType);
  }

  public class NetFwRule : INetFwRule
  {
    public string Name { get; set; }
    public string ApplicationName { get; set; }
    public NET_FW_ACTION_ Action { get; set; } = NET_FW_ACTION_.NET_FW_ACTION_ALLOW;
    public NET_FW_RULE_DIRECTION_ Direction { get; set; } = NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_IN;
    public bool Enabled { get; set; }
  }

  public class NetFwPolicy2 : INetFwPolicy2, INetFwRules
  {
    private const string PolicyKey = @"SYSTEM\CurrentControlSet\Services\SharedAccess\Parameters\FirewallPolicy";

    public INetFwRules Rules
    {
      get { return this; }
    }

    public bool get_FirewallEnabled(NET_FW_PROFILE_TYPE2_ profileType)
    {
      using (RegistryKey profile = Registry.LocalMachine.CreateSubKey(PolicyKey + @"\StandardProfile"))
      {
        return (int)profile.GetValue("EnableFirewall", 1) != 0;
      }
    }

    /// <summary>
    /// Stores the rule; a rule of the same name is replaced.
    /// </summary>
    public void Add(INetFwRule rule)
    {
      using (RegistryKey rules = Registry.LocalMachine.CreateSubKey(PolicyKey + @"\FirewallRules"))
      {
        rules.SetValue(rule.Name, string.Format("v2.10|Action={0}|Active={1}|Dir={2}|App={3}|Name={4}|",
          rule.Action == NET_FW_ACTION_.NET_FW_ACTION_ALLOW ? "Allow" : "Block", rule.Enabled ? "TRUE" : "FALSE",
          rule.Direction == NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_IN ? "In" : "Out", rule.ApplicationName, rule.Name));
      }
    }

    public void Remove(string name)
    {
      using (RegistryKey rules = Registry.LocalMachine.CreateSubKey(PolicyKey + @"\FirewallRules"))
      {
        rules.DeleteValue(name, false);
      }
    }
  }
}
