using System;

namespace Config.WinAPIHelper
{
    /// <summary>
    /// Facts about the operating system.
    /// </summary>
    public static class OS
    {
        /// <summary>
        /// Name and version of the operating system, as shown in support mails.
        /// </summary>
        public static string WindowsVersionString()
        {
            return Environment.OSVersion.VersionString + (Environment.Is64BitOperatingSystem ? " (64 bit)" : " (32 bit)");
        }
    }
}
