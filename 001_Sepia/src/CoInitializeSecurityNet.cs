/*
 * Declares the ole32 CoInitializeSecurity export through P/Invoke, with enums whose values are
 * passed straight through as the authentication level, impersonation level and capability flags.
 * CoInitializeSec calls it once with fixed settings for the whole process.
 */
using System;
using System.Runtime.InteropServices;

namespace Sepia
{
    public class CoInitializeSecurityNet
    {
        public enum RpcAuthnLevel
        {
            Default = 0,
            None = 1,
            Connect = 2,
            Call = 3,
            Pkt = 4,
            PktIntegrity = 5,
            PktPrivacy = 6,
        }

        public enum RpcImpLevel
        {
            Default = 0,
            Anonymous = 1,
            Identify = 2,
            Impersonate = 3,
            Delegate = 4
        }

        public enum EoAuthnCap
        {
            None = 0x00,
            MutualAuth = 0x01,
            StaticCloaking = 0x20,
            DynamicCloaking = 0x40,
            AnyAuthority = 0x80,
            MakeFullSIC = 0x100,
            Default = 0x800,
            SecureRefs = 0x02,
            AccessControl = 0x04,
            AppID = 0x08,
            Dynamic = 0x10,
            RequireFullSIC = 0x200,
            AutoImpersonate = 0x400,
            NoCustomMarshal = 0x2000,
            DisableAAA = 0x1000
        }

        /// <summary>
        /// COM accepts this call only once per process, and only before any interface is
        /// marshalled; a later call returns an error HRESULT instead of changing the settings.
        /// </summary>
        [DllImport( "ole32.dll" )]
        public static extern int CoInitializeSecurity(
            IntPtr pVoid,
            int cAuthSvc,
            IntPtr asAuthSvc,
            IntPtr pReserved1,
            RpcAuthnLevel level,
            RpcImpLevel impers,
            IntPtr pAuthList,
            EoAuthnCap dwCapabilities,
            IntPtr pReserved3 );

        public int CoInitializeSec()
        {
            // A count of -1 with null lists lets COM pick the authentication services and apply no
            // access list; calls are integrity-checked, and servers may identify but not
            // impersonate the caller. The HRESULT goes back to the caller unchecked.
            return CoInitializeSecurityNet.CoInitializeSecurity( IntPtr.Zero, -1, IntPtr.Zero, IntPtr.Zero,
                CoInitializeSecurityNet.RpcAuthnLevel.PktIntegrity, CoInitializeSecurityNet.RpcImpLevel.Identify,
                IntPtr.Zero, CoInitializeSecurityNet.EoAuthnCap.None, IntPtr.Zero );
        }
    }
}
