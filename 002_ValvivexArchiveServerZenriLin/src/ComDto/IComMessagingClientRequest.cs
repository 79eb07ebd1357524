/*
 * Dual COM interface with a single OnlyForeign flag, nested inside the external messaging-client
 * request.
 */
using System;
using System.Runtime.InteropServices;

namespace Valvivex.Archive.Server.ZenriLin.ComDto
{
    [Guid("1202ebd7-cb7e-442d-b8b8-5b924a7d1001")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IComMessagingClientRequest
    {
        [DispId(1)]
        bool OnlyForeign
        {
            get;
            set;
        }
    }
}
