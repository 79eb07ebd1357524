/*
 * Impersonation levels numbered 0 to 4, with Default as zero.
 */
using System;

namespace Config.Setup
{
    public enum RpcImpLevel
	{
	    Default= 0,
	    Anonymous= 1,
	    Identify= 2,
	    Impersonate= 3,
	    Delegate= 4
	}
}
