using System.Runtime.InteropServices;
using Valvivex.Archive.Server.ZenriLin.WebDto;

namespace Valvivex.Archive.Server.ZenriLin.ComDto
{
    [Guid("1202ebd7-cb7e-442d-b8b8-5b924a7d6000")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ComSourceInterfaces(typeof(IComMessagingClientEvents))]
    public class ComMessagingClient : MessagingClient, IComMessagingClient
    {
        public ComMessagingClient() { }

        /// <summary>
        /// Copies each field from the web result into a COM-visible object.
        /// </summary>
        public ComMessagingClient(MessagingClient copyFrom)
        {
            Name = copyFrom.Name;
            SessionId = copyFrom.SessionId;
            UserId = copyFrom.UserId;
            ArchiveId = copyFrom.ArchiveId;
            IsExternalClient = copyFrom.IsExternalClient;
            HasImage = copyFrom.HasImage;
        }
    }
}
