using System;
using System.Runtime.InteropServices;
using System.Text;
using Valvivex.Archive.Server.ZenriLin.WebDto;

namespace Valvivex.Archive.Server.ZenriLin.ComDto
{
    [Guid("1202ebd7-cb7e-442d-b8b8-5b924a7d8000")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ComSourceInterfaces(typeof(IComExternalMessagingClientRequestEvents))]
    public class ComExternalMessagingClientRequest : ExternalMessagingClientRequest, IComExternalMessagingClientRequest
    {
        /// <summary>
        /// Hides the base property so COM callers read and write plain text while the base object
        /// always holds the base64 form.
        /// </summary>
        public new string Password
        {
            get { return Encoding.UTF8.GetString(Convert.FromBase64String(base.Password)); }
            set { base.Password = Convert.ToBase64String(Encoding.UTF8.GetBytes(value)); }
        }

        /// <summary>
        /// Hides the base property with its COM type; the base holds the same object.
        /// </summary>
        public new ComMessagingClientRequest MessagingClientRequest
        {
            get { return (ComMessagingClientRequest)base.MessagingClientRequest; }
            set { base.MessagingClientRequest = value; }
        }

        /// <summary>
        /// Copies base.Password so the web request carries the encoded form.
        /// </summary>
        public ExternalMessagingClientRequest GetBase()
        {
            return new ExternalMessagingClientRequest()
            {
                Username = Username,
                Password = base.Password,
                MessageClientId = MessageClientId,
                MessagingClientRequest = MessagingClientRequest == null ? null : MessagingClientRequest.GetBase()
            };
        }
    }
}
