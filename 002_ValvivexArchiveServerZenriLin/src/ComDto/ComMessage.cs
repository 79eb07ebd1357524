using System.Runtime.InteropServices;
using Valvivex.Archive.Server.ZenriLin.WebDto;

namespace Valvivex.Archive.Server.ZenriLin.ComDto
{
    [Guid("1202ebd7-cb7e-442d-b8b8-5b924a7d3000")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ComSourceInterfaces(typeof(IComMessageEvents))]
    public class ComMessage : Message, IComMessage
    {
        /// <summary>
        /// Hides the base property with its COM type; the base holds the same object.
        /// </summary>
        public new ComExternalClientData Data
        {
            get { return (ComExternalClientData)base.Data; }
            set { base.Data = value; }
        }

        public Message GetBase()
        {
            return new Message()
            {
                SenderSessionId = SenderSessionId,
                SenderName = SenderName,
                SenderUserId = SenderUserId,
                ReceiverSessionId = ReceiverSessionId,
                ReceiverName = ReceiverName,
                ReceiverUserId = ReceiverUserId,
                Data = Data == null ? null : Data.GetBase(),
                SendToAll = SendToAll,
                SenderHasImage = SenderHasImage
            };
        }
    }
}
