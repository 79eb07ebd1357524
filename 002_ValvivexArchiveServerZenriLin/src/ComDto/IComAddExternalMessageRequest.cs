/*
 * Dual COM interface for posting a message from outside: credentials and a client id alongside a
 * ComMessage, whose own interface nests the message data further.
 */
using System;
using System.Runtime.InteropServices;

namespace Valvivex.Archive.Server.ZenriLin.ComDto
{
    [Guid("1202ebd7-cb7e-442d-b8b8-5b924a7d2001")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IComAddExternalMessageRequest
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
        ComMessage Message
        {
            get;
            set;
        }
    }
}
