namespace AssemblyVersionInfo
{
    /// <summary>
    /// An auto-generated file that contains values for the attributes that are specified in AssemblyInfo.cs.
    /// </summary>
    internal class CommonVersionInfo
    {
        /// <summary>
        /// Shared attribute values for AssemblyInfo.cs; ProductVersion ends with the same revision
        /// as SVNInfo.SvnRevision.
        /// </summary>
        public const string CompanyName = "Contoso Health Systems";
        public const string Copyright = "Copyright © 2021 Contoso Health Systems";
        public const string ProductName = "Contoso Archive";
        public const string ProductVersion = "5.5.0.21198";
    }
}
