/*
 * Splits a dotted version string into its major, minor and build numbers using System.Version.
 */
using System;

namespace Config.Setup
{
    /// <summary>
    /// The parts of a product version such as "5.5.0.21198".
    /// </summary>
    public class VersionInfo
    {
        public VersionInfo(string version)
        {
            // Throws on malformed text; for "5.5" the build is -1, and any fourth part is dropped.
            Version parsed = new Version(version);
            MajorVersion = parsed.Major;
            MinorVersion = parsed.Minor;
            BuildNumber = parsed.Build;
        }

        public int MajorVersion { get; private set; }
        public int MinorVersion { get; private set; }
        public int BuildNumber { get; private set; }
    }
}
