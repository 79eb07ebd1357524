namespace Valvivex.Archive.Server.ZenriLin.WebDto
{
    /// <summary>
    /// Version of the archive web service.
    /// </summary>
    public class VersionInfo
    {
        public string ProductName { get; set; }
        public string MajorVersion { get; set; }
        public string MinorVersion { get; set; }
        public string BuildNumber { get; set; }
    }
}
