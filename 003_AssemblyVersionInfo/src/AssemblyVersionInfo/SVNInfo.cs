namespace AssemblyVersionInfo
{
    /// <summary>
    /// An auto-generated file that contains SVN version information for use in the build process.
    /// </summary>
    internal class SVNInfo
    {
        /// <summary>
        /// Appended as the fourth part of every FullProductVersion, so changing it changes all
        /// product versions.
        /// </summary>
        public const string SvnRevision = "21198";
        private const string LastBuildPavSvnRevision = "21198";
        private const string LastBuildMovSvnRevision = "23530";
    }
}
