namespace Valvivex.Archive.Server.ZenriLin.WebDto
{
    /// <summary>
    /// The version of a document page.
    /// </summary>
    public class ExternalClientDocumentPageVersion
    {
        public string Id { get; set; }
    }
}
