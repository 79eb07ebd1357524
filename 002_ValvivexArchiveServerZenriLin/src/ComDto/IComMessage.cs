/*
 * Dual COM interface for one message: sender and receiver are each described by session id, name
 * and user id, followed by a data payload and two flags.
 */
using System;
using System.Runtime.InteropServices;

namespace Valvivex.Archive.Server.ZenriLin.ComDto
{
    [Guid("1202ebd7-cb7e-442d-b8b8-5b924a7d3001")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IComMessage
    {
        [DispId(1)]
        string SenderSessionId
        {
            get;
            set;
        }

        [DispId(2)]
        string SenderName
        {
            get;
            set;
        }

        [DispId(3)]
        string SenderUserId
        {
            get;
            set;
        }

        [DispId(4)]
        string ReceiverSessionId
        {
            get;
            set;
        }

        [DispId(5)]
        string ReceiverName
        {
            get;
            set;
        }

        [DispId(6)]
        string ReceiverUserId
        {
            get;
            set;
        }

        [DispId(7)]
        ComExternalClientData Data
        {
            get;
            set;
        }
        
        /// <summary>
        /// New members must take ids above 9 so existing late-bound callers keep resolving the same
        /// ones.
        /// </summary>
        [DispId(8)]
        bool SendToAll
        {
            get;
            set;
        }

        [DispId(9)]
        bool SenderHasImage
        {
            get;
            set;
        }
    }
}
