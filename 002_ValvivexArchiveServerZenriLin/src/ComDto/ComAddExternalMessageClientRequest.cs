using System;
using System.Runtime.InteropServices;
using System.Text;
using Valvivex.Archive.Server.ZenriLin.WebDto;

namespace Valvivex.Archive.Server.ZenriLin.ComDto
{
    [Guid("1202ebd7-cb7e-442d-b8b8-5b924a7d5000")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ComSourceInterfaces(typeof(IComAddExternalMessageClientRequestEvents))]
    public class ComAddExternalMessageClientRequest : AddExternalMessageClientRequest, IComAddExternalMessageClientRequest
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
        /// Copies base.Password so the web request carries the encoded form.
        /// </summary>
        public AddExternalMessageClientRequest GetBase()
        {
            return new AddExternalMessageClientRequest()
            {
                ArchiveId = ArchiveId,
                Username = Username,
                Password = base.Password,
                Name = Name,
                Unconditional = Unconditional
            };
        }
    }
}
