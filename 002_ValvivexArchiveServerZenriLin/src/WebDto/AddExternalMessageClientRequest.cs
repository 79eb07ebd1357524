namespace Valvivex.Archive.Server.ZenriLin.WebDto
{
    /// <summary>
    /// Registers an external messaging client.
    /// </summary>
    public class AddExternalMessageClientRequest
    {
        public int ArchiveId { get; set; }
        public string Username { get; set; }
        /// <summary>
        /// Base64 of the UTF-8 text, as it travels to the service.
        /// </summary>
        public string Password { get; set; }
        public string Name { get; set; }
        public bool Unconditional { get; set; }
    }
}
