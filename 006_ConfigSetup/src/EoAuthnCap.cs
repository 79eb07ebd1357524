/*
 * Capability flags in which every named value other than None is a distinct single bit, from 0x1
 * up to 0x2000, so several capabilities combine by bitwise OR.
 */
namespace Config.Setup
{
    public enum EoAuthnCap
	{
	    None = 0,
	    MutualAuth = 0x00000001,
	    SecureRefs = 0x00000002,
	    AccessControl = 0x00000004,
	    AppID = 0x00000008,
	    Dynamic = 0x00000010,
	    StaticCloaking = 0x00000020,
	    DynamicCloaking = 0x00000040,
	    AnyAuthority = 0x00000080,
	    MakeFullSIC = 0x00000100,
	    RequireFullSIC = 0x00000200,
	    AutoImpersonate = 0x00000400,
	    Default = 0x00000800,
	    DisableAAA = 0x00001000,
	    NoCustomMarshal = 0x00002000
	}
}
