namespace Valvivex.Archive.Server.ZenriLin.WebDto
{
    /// <summary>
    /// A message between messaging clients.
    /// </summary>
    public class Message
    {
        public string SenderSessionId { get; set; }
        public string SenderName { get; set; }
        public string SenderUserId { get; set; }
        public string ReceiverSessionId { get; set; }
        public string ReceiverName { get; set; }
        public string ReceiverUserId { get; set; }
        public ExternalClientData Data { get; set; }
        public bool SendToAll { get; set; }
        public bool SenderHasImage { get; set; }
    }
}
