namespace AssemblyVersionInfo
{
    /// <summary>
    /// An auto-generated file that contains values for the attributes that are specified in AssemblyInfo.cs.
    /// </summary>
    internal class PraxisArchivVersionInfo
    {
        public const string ProductName = "PraxisArchiv";
        public const string PraxisArchivMajorVersion = "5";
        public const string PraxisArchivMinorVersion = "0";
        public const string PraxisArchivBuildNumber = "40901";
        /// <summary>
        /// Built at compile time from constants: "5" + "." + "0" + "." + "40901" + "." + "21198"
        /// gives "5.0.40901.21198".
        /// </summary>
        public const string FullProductVersion =
            PraxisArchivMajorVersion +
            "." +
            PraxisArchivMinorVersion +
            "." +
            PraxisArchivBuildNumber +
            "." +
            SVNInfo.SvnRevision;
        /// <summary>
        /// Major and minor only, here "5.0".
        /// </summary>
        public const string ShortProductVersion =
            PraxisArchivMajorVersion +
            "." +
            PraxisArchivMinorVersion;
    }
}
