using System;
using System.Runtime.InteropServices;
namespace Config.Setup {
    /// <summary>
    /// Stellt die Security Sperren für die Dcom-Kommunikation auf. 
    /// Muss im process startup einmalig ausgeführt werden. 
    /// </summary>
    public class InitDCOM {
        // Konstruktor
        public InitDCOM() {
            // Process-wide COM security for outgoing DCOM calls: packet-integrity authentication
            // with impersonation. COM accepts this only before any marshalling happens in the
            // process, so it must run first at startup.
            CoInitializeSecurity(IntPtr.Zero,
                -1,
                IntPtr.Zero,
                IntPtr.Zero,
                (uint)RpcAuthnLevel.PktIntegrity,
                (uint)RpcImpLevel.Impersonate,
                IntPtr.Zero,
                (uint)EoAuthnCap.None,
                IntPtr.Zero);
        }
        // Impoliert die notwendige Funktion
        [DllImport("Ole32.dll", EntryPoint = "CoInitializeSecurity", ExactSpelling = true, CallingConvention = CallingConvention.StdCall)]
        private static extern void CoInitializeSecurity(
            nint pVoid,
            //Windows will do all authentication
            int cAuthSvc,
            nint asAuthSvc,
            //Reserved parameter
            nint pReserved1,
            uint dwAuthnLevel,
            uint dwImpLevel,
            nint pAuthList,
            uint dwCapabilities,
            // Reserved parameter
            nint pReserved3
        );
    }
}
