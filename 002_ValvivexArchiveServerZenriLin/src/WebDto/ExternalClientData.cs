namespace Valvivex.Archive.Server.ZenriLin.WebDto
{
    /// <summary>
    /// Data of an external client that a message carries.
    /// </summary>
    public class ExternalClientData
    {
        public string syncView { get; set; }
        public int actualLayer { get; set; }
        public ExternalClientDocumentPageVersion documentPageVersion { get; set; }
    }
}
