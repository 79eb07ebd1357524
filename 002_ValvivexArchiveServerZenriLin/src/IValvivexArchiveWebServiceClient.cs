/*
 * Managed web service client contract built on WebDto types and a generic list; the COM interface
 * mirrors each call with Com types and an array in place of the list.
 */
using System.Collections.Generic;
using Valvivex.Archive.Server.ZenriLin.WebDto;

namespace Valvivex.Archive.Server.ZenriLin
{
    public interface IValvivexArchiveWebServiceClient
    {
        VersionInfo GetVersionInfo();

        MessagingClient AddExternalMessagingClient(AddExternalMessageClientRequest request);

        bool RemoveExternalMessagingClient(RemoveExternalMessageClientRequest request);

        IList<MessagingClient> GetMessagingClientsFromExternal(ExternalMessagingClientRequest request);

        bool AddMessageFromExternal(AddExternalMessageRequest request);

        string GetAuthToken(AuthTokenRequest request);
    }
}
