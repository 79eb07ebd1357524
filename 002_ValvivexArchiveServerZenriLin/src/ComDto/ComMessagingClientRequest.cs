using System.Runtime.InteropServices;
using Valvivex.Archive.Server.ZenriLin.WebDto;

namespace Valvivex.Archive.Server.ZenriLin.ComDto
{
    [Guid("1202ebd7-cb7e-442d-b8b8-5b924a7d1000")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ComSourceInterfaces(typeof(IComMessagingClientRequestEvents))]
    public class ComMessagingClientRequest : MessagingClientRequest, IComMessagingClientRequest
    {
        public MessagingClientRequest GetBase()
        {
            return new MessagingClientRequest() { OnlyForeign = OnlyForeign };
        }
    }
}
