#region

using System;
using System.Runtime.InteropServices;

#endregion

namespace Config.FaxSettings
{
    /// <summary>
    /// Sets process-wide COM security once. It must run before the first COM object is created or
    /// received in this process.
    /// </summary>
    public class InitDCOM
    {
        /// <summary>
        /// Initializes the COM security of the process.
        /// </summary>
        /// <param name="pVoid"></param>
        /// <param name="cAuthSvc"></param>
        /// <param name="asAuthSvc"></param>
        /// <param name="pReserved1"></param>
        /// <param name="dwAuthnLevel"></param>
        /// <param name="dwImpLevel"></param>
        /// <param name="pAuthList"></param>
        /// <param name="dwCapabilities"></param>
        /// <param name="pReserved3"></param>
        [DllImport("Ole32.dll", EntryPoint = "CoInitializeSecurity", ExactSpelling = true, CallingConvention = CallingConvention.StdCall, PreserveSig = false)]
        private static extern void CoInitializeSecurity(
            IntPtr pVoid, //	PSECURITY_DESCRIPTOR pSecDesc,
            int cAuthSvc, //	LONG cAuthSvc,
            IntPtr asAuthSvc, //	SOLE_AUTHENTICATION_SERVICE *	asAuthSvc,
            IntPtr pReserved1, //	void *	pReserved1,
            uint dwAuthnLevel, //	DWORD dwAuthnLevel,
            uint dwImpLevel, //	DWORD dwImpLevel,
            IntPtr pAuthList, //	void *	pAuthList,
            uint dwCapabilities, //	DWORD dwCapabilities,
            IntPtr pReserved3 //	void *	pReserved3
            );

        public InitDCOM()
        {
            // -1 lets COM pick the authentication services. 5 and 3 are the authentication and
            // impersonation levels. A failing HRESULT throws, since PreserveSig is false.
            CoInitializeSecurity(IntPtr.Zero, -1, IntPtr.Zero, IntPtr.Zero, 5, 3, IntPtr.Zero, 0, IntPtr.Zero);
        }
    }
}
