/*
 * Defines compile-time constant strings for a product's assembly attributes, joining version parts
 * and the shared revision into full and short version strings.
 */
namespace AssemblyVersionInfo
{
    /// <summary>
    /// An auto-generated file that contains values for the attributes that are specified in AssemblyInfo.cs.
    /// </summary>
    internal class MoviestarVersionInfo
    {
        public const string CompanyName = "Fabrikam Clinic Software";
        public const string ProductName = "MOVIESTAR";
        public const string MoviestarMajorVersion = "5";
        public const string MoviestarMinorVersion = "20";
        /// <summary>
        /// Kept as a string so the leading zero survives concatenation.
        /// </summary>
        public const string MoviestarBuildNumber = "06500";
        /// <summary>
        /// Joins major, minor, build and revision with dots, giving "5.20.06500.21198" with the
        /// shown values.
        /// </summary>
        public const string FullProductVersion =
            MoviestarMajorVersion +
            "." +
            MoviestarMinorVersion +
            "." +
            MoviestarBuildNumber +
            "." +
            SVNInfo.SvnRevision;
        /// <summary>
        /// Major and minor only, giving "5.20".
        /// </summary>
        public const string ShortProductVersion =
            MoviestarMajorVersion +
            "." +
            MoviestarMinorVersion;
    }
}
