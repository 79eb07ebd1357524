/*
 * Dual COM interface for listing messaging clients from outside: credentials and a client id plus
 * a nested ComMessagingClientRequest carrying the OnlyForeign flag; DispIds 1 to 4 must stay
 * stable for late-bound callers.
 */
using System;
using System.Runtime.InteropServices;

namespace Valvivex.Archive.Server.ZenriLin.ComDto
{
    [Guid("1202ebd7-cb7e-442d-b8b8-5b924a7d8001")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IComExternalMessagingClientRequest
    {
        [DispId(1)]
        string Username
        {
            get;
            set;
        }

        [DispId(2)]
        string Password
        {
            get;
            set;
        }
        
        [DispId(3)]
        string MessageClientId
        {
            get;
            set;
        }

        [DispId(4)]
        ComMessagingClientRequest MessagingClientRequest
        {
            get;
            set;
        }
    }
}
