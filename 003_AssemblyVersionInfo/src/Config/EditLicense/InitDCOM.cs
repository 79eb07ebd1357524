/*
 * Sets process-wide COM security when constructed, using packet-integrity authentication and
 * impersonation, through a P/Invoke to CoInitializeSecurity, which Windows accepts once per
 * process.
 */
using System;
using System.Runtime.InteropServices;

namespace Config.EditLicense
{
    public class InitDCOM
    {
        /// <summary>
        /// PreserveSig false turns a failing HRESULT into a thrown exception.
        /// </summary>
        [DllImport("Ole32.dll", EntryPoint = "CoInitializeSecurity",ExactSpelling =true, CallingConvention = CallingConvention.StdCall, PreserveSig =false)]
        private static extern void CoInitializeSecurity(IntPtr pVoid, int cAuthSvc, IntPtr asAuthSvc, IntPtr pReserved1,
                                                        uint dwAuthnLevel, uint dwImpLevel, IntPtr pAuthList, uint dwCapabilities, IntPtr pReserved3);

        public InitDCOM()
        {
            // Null descriptor, -1 services and zero capabilities leave access, authentication
            // services and extra flags at COM defaults.
            CoInitializeSecurity(IntPtr.Zero, -1, IntPtr.Zero, IntPtr.Zero, (uint)RpcAuthnLevel.PktIntegrity, (uint)RpcImpLevel.Impersonate, IntPtr.Zero, 0, IntPtr.Zero);

        }
    }

    /// <summary>
    /// Values mirror the native RPC authentication-level constants.
    /// </summary>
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

    public enum RpcImpLevel
    {
        Default = 0,
        Anonymous = 1,
        Identify = 2,
        Impersonate = 3,
        Delegate = 4

    }
}
