namespace Valvivex.Archive.Server.ZenriLin.WebDto
{
    /// <summary>
    /// Sends a message from an external client.
    /// </summary>
    public class AddExternalMessageRequest
    {
        public string Username { get; set; }
        /// <summary>
        /// Base64 of the UTF-8 text, as it travels to the service.
        /// </summary>
        public string Password { get; set; }
        public string MessageClientId { get; set; }
        public Message Message { get; set; }
    }
}
