/*
 * Each public operation reports success as a bool. Installing, reconfiguring and deleting go
 * through Sc, which runs sc.exe once per call, and ServiceRunningWith also parses what sc.exe
 * prints. StartService and StopService share ChangeState, which uses ServiceController.
 * SetLogonRight alone calls the LSA through the advapi32 imports, building with LsaString native
 * strings that it must free. Nothing is kept between calls.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using System.Text.RegularExpressions;

namespace Config.WinAPIHelper
{
    /// <summary>
    /// Installs, configures, starts and stops Windows services: ServiceController for the list of
    /// services and their state, sc.exe for creating, configuring and deleting them, and the LSA
    /// for the right to log on as a service.
    /// </summary>
    public static class ConfigService
    {
        /// <summary>
        /// The name is compared with ==, so its case must agree, and display names are not
        /// compared; every call lists all services again.
        /// </summary>
        public static bool IsServiceInstalled(string serviceName)
        {
            foreach (ServiceController service in ServiceController.GetServices())
            {
                if (service.ServiceName == serviceName) return true;
            }
            return false;
        }

        /// <summary>
        /// Creates the service with automatic start, or points an existing one at the path, and
        /// sets its description.
        /// </summary>
        public static bool InstallService(string serviceName, string description, string path)
        {
            string output;
            // An existing service only gets a new binary path and keeps its start type and display
            // name; a new one starts automatically and is shown under its service name.
            bool success = IsServiceInstalled(serviceName)
                ? Sc(out output, "config", serviceName, "binPath=", path)
                : Sc(out output, "create", serviceName, "binPath=", path, "start=", "auto", "DisplayName=", serviceName);
            // The && skips the description when creating or configuring failed, so false can come
            // from either step.
            return success && Sc(out output, "description", serviceName, description);
        }

        public static bool RemoveService(string serviceName)
        {
            string output;
            return Sc(out output, "delete", serviceName);
        }

        /// <summary>
        /// Starts the service and waits up to the given seconds until it runs.
        /// </summary>
        public static bool StartService(string serviceName, int timeoutSeconds)
        {
            return ChangeState(serviceName, ServiceControllerStatus.Running, timeoutSeconds);
        }

        /// <summary>
        /// Stops the service and waits up to the given seconds until it has stopped.
        /// </summary>
        public static bool StopService(string serviceName, int timeoutSeconds)
        {
            return ChangeState(serviceName, ServiceControllerStatus.Stopped, timeoutSeconds);
        }

        /// <summary>
        /// Start type: disabled, or automatic or on demand when enabled.
        /// </summary>
        public static bool ChangeServiceStartOption(string serviceName, bool enable, bool automatic)
        {
            string output;
            // With enable false the result is disabled whatever automatic is; with enable true it
            // is auto or, when automatic is false, demand.
            return Sc(out output, "config", serviceName, "start=", !enable ? "disabled" : automatic ? "auto" : "demand");
        }

        /// <summary>
        /// The account the service logs on with, as sc qc shows it.
        /// </summary>
        public static bool ServiceRunningWith(string serviceName, out string account)
        {
            string output;
            account = "";
            if (!Sc(out output, "qc", serviceName)) return false;
            // For the line "SERVICE_START_NAME : LocalSystem\r", the group takes "LocalSystem\r",
            // because . stops only at \n; Trim removes the \r.
            Match match = Regex.Match(output, @"SERVICE_START_NAME\s*:\s*(.*)");
            account = match.Groups[1].Value.Trim();
            // Without a match the group is empty, so account stays empty and false is returned
            // even though sc succeeded.
            return match.Success;
        }

        public static bool ChangeLogon(string serviceName, string account, string password)
        {
            string output;
            return Sc(out output, "config", serviceName, "obj=", account, "password=", password);
        }

        /// <summary>
        /// Grants the account the right to log on as a service.
        /// </summary>
        public static bool SetLogonRight(string account)
        {
            // A zeroed system name has a null buffer, which makes LsaOpenPolicy open the policy of
            // the local computer.
            LSA_UNICODE_STRING system = new LSA_UNICODE_STRING();
            LSA_OBJECT_ATTRIBUTES attributes = new LSA_OBJECT_ATTRIBUTES();
            attributes.Length = Marshal.SizeOf(typeof(LSA_OBJECT_ATTRIBUTES));
            IntPtr policy;
            // This return comes before any string buffer or handle exists, so there is nothing to
            // free; a nonzero NTSTATUS means failure.
            if (LsaOpenPolicy(ref system, ref attributes, POLICY_CREATE_ACCOUNT | POLICY_LOOKUP_NAMES, out policy) != 0) return false;

            LSA_UNICODE_STRING[] names = { LsaString(account) };
            LSA_UNICODE_STRING[] rights = { LsaString("SeServiceLogonRight") };
            IntPtr domains = IntPtr.Zero, sids = IntPtr.Zero;
            try
            {
                // One name is looked up, so sids holds one LSA_TRANSLATED_SID2, whose Sid points
                // into memory owned by the LSA.
                if (LsaLookupNames2(policy, 0, 1, names, out domains, out sids) != 0) return false;
                LSA_TRANSLATED_SID2 sid = (LSA_TRANSLATED_SID2)Marshal.PtrToStructure(sids, typeof(LSA_TRANSLATED_SID2));
                // The right is added before the finally block frees sids, which the SID read above
                // still points into.
                return LsaAddAccountRights(policy, sid.Sid, rights, 1) == 0;
            }
            finally
            {
                // LSA results go back through LsaFreeMemory, the LsaString buffers through
                // FreeHGlobal, and the policy handle is closed last.
                if (domains != IntPtr.Zero) LsaFreeMemory(domains);
                if (sids != IntPtr.Zero) LsaFreeMemory(sids);
                Marshal.FreeHGlobal(names[0].Buffer);
                Marshal.FreeHGlobal(rights[0].Buffer);
                LsaClose(policy);
            }
        }

        private static bool ChangeState(string serviceName, ServiceControllerStatus status, int timeoutSeconds)
        {
            try
            {
                using (ServiceController service = new ServiceController(serviceName))
                {
                    // No command is sent when the service already has the target status, and true
                    // comes back at once.
                    if (service.Status != status)
                    {
                        if (status == ServiceControllerStatus.Running) service.Start();
                        else service.Stop();
                        // A timeout makes WaitForStatus throw; like an unknown service name, this
                        // ends in the catch with false.
                        service.WaitForStatus(status, TimeSpan.FromSeconds(timeoutSeconds));
                    }
                    return true;
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Runs sc.exe with the arguments, each quoted; true when it succeeds.
        /// </summary>
        private static bool Sc(out string output, params string[] arguments)
        {
            // Quoting each argument keeps a path with spaces whole: "create" "Svc" "binPath="
            // "C:\a b.exe".
            ProcessStartInfo info = new ProcessStartInfo("sc.exe", "\"" + string.Join("\" \"", arguments) + "\"");
            info.UseShellExecute = false;
            info.CreateNoWindow = true;
            info.RedirectStandardOutput = true;
            using (Process sc = Process.Start(info))
            {
                // Output is read to its end before WaitForExit, so a full redirected pipe cannot
                // block sc.exe while this waits.
                output = sc.StandardOutput.ReadToEnd();
                sc.WaitForExit();
                return sc.ExitCode == 0;
            }
        }

        private static LSA_UNICODE_STRING LsaString(string text)
        {
            LSA_UNICODE_STRING lsaString = new LSA_UNICODE_STRING();
            lsaString.Buffer = Marshal.StringToHGlobalUni(text);
            // Length counts bytes without the terminator and MaximumLength counts them with it:
            // "svc" gives 6 and 8.
            lsaString.Length = (ushort)(text.Length * 2);
            lsaString.MaximumLength = (ushort)(text.Length * 2 + 2);
            return lsaString;
        }

        /// <summary>
        /// Access rights asked of LsaOpenPolicy, for adding account rights and for turning names
        /// into SIDs.
        /// </summary>
        private const int POLICY_CREATE_ACCOUNT = 0x00000010;
        private const int POLICY_LOOKUP_NAMES = 0x00000800;

        [StructLayout(LayoutKind.Sequential)]
        private struct LSA_UNICODE_STRING
        {
            public ushort Length;
            public ushort MaximumLength;
            public IntPtr Buffer;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct LSA_OBJECT_ATTRIBUTES
        {
            public int Length;
            public IntPtr RootDirectory;
            public IntPtr ObjectName;
            public int Attributes;
            public IntPtr SecurityDescriptor;
            public IntPtr SecurityQualityOfService;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct LSA_TRANSLATED_SID2
        {
            public int Use;
            public IntPtr Sid;
            public int DomainIndex;
            public uint Flags;
        }

        /// <summary>
        /// These LSA functions return an NTSTATUS, where 0 means success.
        /// </summary>
        [DllImport("advapi32.dll")]
        private static extern uint LsaOpenPolicy(ref LSA_UNICODE_STRING systemName, ref LSA_OBJECT_ATTRIBUTES objectAttributes, int desiredAccess, out IntPtr policyHandle);

        [DllImport("advapi32.dll")]
        private static extern uint LsaLookupNames2(IntPtr policyHandle, uint flags, uint count, LSA_UNICODE_STRING[] names, out IntPtr referencedDomains, out IntPtr sids);

        [DllImport("advapi32.dll")]
        private static extern uint LsaAddAccountRights(IntPtr policyHandle, IntPtr accountSid, LSA_UNICODE_STRING[] userRights, int countOfRights);

        [DllImport("advapi32.dll")]
        private static extern uint LsaFreeMemory(IntPtr buffer);

        [DllImport("advapi32.dll")]
        private static extern uint LsaClose(IntPtr policyHandle);
    }
}
