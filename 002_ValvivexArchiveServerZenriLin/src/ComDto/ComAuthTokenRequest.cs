/*
 * Exposes the auth-token request to COM callers as a class inheriting the web DTO's fields, and
 * converts between both shapes: the copy constructor wraps an existing request, GetBase returns a
 * fresh plain request with the same three values.
 */
using Valvivex.Archive.Server.ZenriLin.WebDto;
using System.Runtime.InteropServices;

namespace Valvivex.Archive.Server.ZenriLin.ComDto
{
    [Guid("1202ebd7-cb7e-442d-b8b8-5b924a7db000")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ComSourceInterfaces(typeof(IComAuthTokenRequestEvents))]
    public class ComAuthTokenRequest : AuthTokenRequest, IComAuthTokenRequest
    {
        public ComAuthTokenRequest() { }
        /// <summary>
        /// A null copyFrom throws NullReferenceException.
        /// </summary>
        public ComAuthTokenRequest(AuthTokenRequest copyFrom)
        {
            ArchiveId = copyFrom.ArchiveId;
            Username = copyFrom.Username;
            Password = copyFrom.Password;
        }

        public AuthTokenRequest GetBase()
        {
            return new AuthTokenRequest()
            {
                ArchiveId = this.ArchiveId,
                Username = this.Username,
                Password = this.Password
            };
        }
    }
}
