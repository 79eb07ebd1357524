namespace Valvivex.Archive.Server.ZenriLin.WebDto
{
    /// <summary>
    /// Removes an external messaging client.
    /// </summary>
    public class RemoveExternalMessageClientRequest
    {
        public string Username { get; set; }
        /// <summary>
        /// Base64 of the UTF-8 text, as it travels to the service.
        /// </summary>
        public string Password { get; set; }
        public string MessageClientId { get; set; }
    }
}
