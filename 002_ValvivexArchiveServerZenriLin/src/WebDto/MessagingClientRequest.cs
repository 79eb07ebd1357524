namespace Valvivex.Archive.Server.ZenriLin.WebDto
{
    /// <summary>
    /// Filter for listing messaging clients.
    /// </summary>
    public class MessagingClientRequest
    {
        public bool OnlyForeign { get; set; }
    }
}
