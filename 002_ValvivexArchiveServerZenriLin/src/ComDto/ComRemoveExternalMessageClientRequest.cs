/*
 * Lets COM callers use a plain-text password while the inherited request keeps it as Base64 of its
 * UTF-8 bytes.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using Valvivex.Archive.Server.ZenriLin.WebDto;

namespace Valvivex.Archive.Server.ZenriLin.ComDto
{
    [Guid("1202ebd7-cb7e-442d-b8b8-5b924a7d7000")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ComSourceInterfaces(typeof(IComRemoveExternalMessageClientRequestEvents))]
    public class ComRemoveExternalMessageClientRequest : RemoveExternalMessageClientRequest, IComRemoveExternalMessageClientRequest
    {
        /// <summary>
        /// Hides rather than overrides the base property: setting "abc" stores "YWJj", and a
        /// base-typed reference sees the encoded form; a null value or a stored value that is not
        /// Base64 throws.
        /// </summary>
        public new string Password
        {
            get { return System.Text.Encoding.UTF8.GetString(Convert.FromBase64String(base.Password)); }
            set { base.Password = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(value)); }
        }

        /// <summary>
        /// Copies base.Password, so the returned request carries the encoded password.
        /// </summary>
        public RemoveExternalMessageClientRequest GetBase()
        {
            return new RemoveExternalMessageClientRequest()
            {
                Username = Username,
                Password = base.Password,
                MessageClientId = MessageClientId
            };
        }
    }
}
