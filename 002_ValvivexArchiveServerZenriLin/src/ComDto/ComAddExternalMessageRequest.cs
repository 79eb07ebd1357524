using System;
using System.Runtime.InteropServices;
using System.Text;
using Valvivex.Archive.Server.ZenriLin.WebDto;

namespace Valvivex.Archive.Server.ZenriLin.ComDto
{
    [Guid("1202ebd7-cb7e-442d-b8b8-5b924a7d2000")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ComSourceInterfaces(typeof(IComAddExternalMessageRequestEvents))]
    public class ComAddExternalMessageRequest : AddExternalMessageRequest, IComAddExternalMessageRequest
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
        public new ComMessage Message
        {
            get { return (ComMessage)base.Message; }
            set { base.Message = value; }
        }

        /// <summary>
        /// Copies base.Password so the web request carries the encoded form.
        /// </summary>
        public AddExternalMessageRequest GetBase()
        {
            return new AddExternalMessageRequest()
            {
                Username = Username,
                Password = base.Password,
                MessageClientId = MessageClientId,
                Message = Message == null ? null : Message.GetBase()
            };
        }
    }
}
