namespace Valvivex.Archive.Server.ZenriLin.WebDto
{
    /// <summary>
    /// A client of the archive's messaging, as the service reports it.
    /// </summary>
    public class MessagingClient
    {
        public string Name { get; set; }
        public string SessionId { get; set; }
        public string UserId { get; set; }
        public string ArchiveId { get; set; }
        public bool IsExternalClient { get; set; }
        public bool HasImage { get; set; }
    }
}
