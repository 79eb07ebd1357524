namespace Valvivex.Archive.Server.ZenriLin.WebDto
{
    /// <summary>
    /// Request for an authentication token of an archive user.
    /// </summary>
    public class AuthTokenRequest
    {
        public string ArchiveId { get; set; }
        public string Username { get; set; }
        /// <summary>
        /// Base64 of the UTF-8 text, as it travels to the service.
        /// </summary>
        public string Password { get; set; }
    }
}
