/*
 * Authentication levels numbered 0 to 6; Default, not None, is zero.
 */
namespace Config.Setup
{
    public enum RpcAuthnLevel
	{
	    Default = 0,
	    None = 1,
	    Connect = 2,
	    Call = 3,
	    Pkt = 4,
	    PktIntegrity = 5,
	    PktPrivacy = 6
	}
}
