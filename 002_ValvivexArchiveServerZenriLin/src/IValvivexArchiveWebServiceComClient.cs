/*
 * Dual COM mirror of the managed client contract: the same six calls, Com wrapper types in place
 * of WebDto types, an array instead of IList because COM cannot marshal generic lists, and a
 * settable ServiceUrl the managed contract lacks.
 */
using System;
using System.Runtime.InteropServices;
using Valvivex.Archive.Server.ZenriLin.ComDto;
using Valvivex.Archive.Server.ZenriLin.WebDto;

namespace Valvivex.Archive.Server.ZenriLin
{
    [Guid("1202ebd7-0000-442d-b8b8-5b924a7d0001")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IValvivexArchiveWebServiceComClient
    {
        string ServiceUrl { get; set; }
        ComVersionInfo GetVersionInfo();

        ComMessagingClient AddExternalMessagingClient(ComAddExternalMessageClientRequest request);

        bool RemoveExternalMessagingClient(ComRemoveExternalMessageClientRequest request);

        ComMessagingClient[] GetMessagingClientsFromExternal(ComExternalMessagingClientRequest request);

        bool AddMessageFromExternal(ComAddExternalMessageRequest request);

        string GetAuthToken(ComAuthTokenRequest request);
    }
}
