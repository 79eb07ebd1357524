/*
 * Holds build metadata as string constants for assembly attributes and version displays; nothing
 * here is computed at run time, so every version string must be edited by hand to stay consistent.
 */
namespace AssemblyVersionInfo
{
    internal class SVNInfo
    {
        /// <summary>
        /// SvnRevision is repeated as the last component of each full version string below, so a
        /// new revision means changing all of them.
        /// </summary>
        public const string SvnRevision = "21198";
        private const string LastBuildPavSvnRevision = "21198";
        private const string LastBuildMovSvnRevision = "23530";
    }

    internal class CommonVersionInfo
    {
        public const string CompanyName = "MelviLix Medical Deutschland AG";
        public const string Copyright = "Copyright © 2021 MelviLix Medical Deutschland AG";
        public const string ProductName = "VALVIVEX Archive";
        public const string ProductVersion = "5.5.0.21198";
    }

    internal class PraxisArchivVersionInfo
    {
        public const string ProductName = "PraxisArchiv";
        public const string PraxisArchivMajorVersion = "5";
        public const string PraxisArchivMinorVersion = "0";
        public const string PraxisArchivBuildNumber = "40901";
        /// <summary>
        /// Built from the parts above plus the revision: major 5, minor 0, build 40901 and revision
        /// 21198 give 5.0.40901.21198.
        /// </summary>
        public const string FullProductVersion = "5.0.40901.21198";
        public const string ShortProductVersion = "5.0";
    }

    internal class MoviestarVersionInfo
    {
        public const string CompanyName = "SELROTRO Praxiscomputer GmbH";
        public const string ProductName = "MOVIESTAR";
        public const string MoviestarMajorVersion = "5";
        public const string MoviestarMinorVersion = "20";
        public const string MoviestarBuildNumber = "06500";
        public const string FullProductVersion = "5.20.06500.21198";
        public const string ShortProductVersion = "5.20";
    }
}
