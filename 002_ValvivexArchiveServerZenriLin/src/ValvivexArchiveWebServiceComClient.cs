using System.Collections.Generic;
using System.Runtime.InteropServices;
using Valvivex.Archive.Server.ZenriLin.ComDto;
using Valvivex.Archive.Server.ZenriLin.WebDto;

namespace Valvivex.Archive.Server.ZenriLin
{
    /// <summary>
    /// The archive web service for COM callers: converts the COM objects to the plain ones, calls
    /// the plain client at ServiceUrl, and converts the results back.
    /// </summary>
    [Guid("1202ebd7-0000-442d-b8b8-5b924a7d0000")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ProgId("Valvivex.Archive.Server.ZenriLin.WebServiceComClient")]
    public class ValvivexArchiveWebServiceComClient : IValvivexArchiveWebServiceComClient
    {
        public string ServiceUrl { get; set; }

        public ComVersionInfo GetVersionInfo()
        {
            return new ComVersionInfo(Client().GetVersionInfo());
        }

        public ComMessagingClient AddExternalMessagingClient(ComAddExternalMessageClientRequest request)
        {
            return new ComMessagingClient(Client().AddExternalMessagingClient(request.GetBase()));
        }

        public bool RemoveExternalMessagingClient(ComRemoveExternalMessageClientRequest request)
        {
            return Client().RemoveExternalMessagingClient(request.GetBase());
        }

        public ComMessagingClient[] GetMessagingClientsFromExternal(ComExternalMessagingClientRequest request)
        {
            IList<MessagingClient> clients = Client().GetMessagingClientsFromExternal(request.GetBase());
            ComMessagingClient[] result = new ComMessagingClient[clients.Count];
            for (int i = 0; i < clients.Count; i++)
            {
                result[i] = new ComMessagingClient(clients[i]);
            }
            return result;
        }

        public bool AddMessageFromExternal(ComAddExternalMessageRequest request)
        {
            return Client().AddMessageFromExternal(request.GetBase());
        }

        public string GetAuthToken(ComAuthTokenRequest request)
        {
            return Client().GetAuthToken(request.GetBase());
        }

        private IValvivexArchiveWebServiceClient Client()
        {
            return new ValvivexArchiveWebServiceClient(ServiceUrl);
        }
    }
}
