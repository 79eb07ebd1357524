namespace Valvivex.Archive.Server.ZenriLin.WebDto
{
    /// <summary>
    /// Lists the messaging clients for an external client.
    /// </summary>
    public class ExternalMessagingClientRequest
    {
        public string Username { get; set; }
        /// <summary>
        /// Base64 of the UTF-8 text, as it travels to the service.
        /// </summary>
        public string Password { get; set; }
        public string MessageClientId { get; set; }
        public MessagingClientRequest MessagingClientRequest { get; set; }
    }
}
