/*
 * Dual COM interface for one messaging client, returned singly by AddExternalMessagingClient and
 * as an array by GetMessagingClientsFromExternal on the COM client interface.
 */
using System;
using System.Runtime.InteropServices;

namespace Valvivex.Archive.Server.ZenriLin.ComDto
{
    [Guid("1202ebd7-cb7e-442d-b8b8-5b924a7d6001")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IComMessagingClient
    {
        [DispId(1)]
        string Name
        {
            get;
            set;
        }

        [DispId(2)]
        string SessionId
        {
            get;
            set;
        }

        [DispId(3)]
        string UserId
        {
            get;
            set;
        }
        
        /// <summary>
        /// A string here, while the add-client request declares ArchiveId as int.
        /// </summary>
        [DispId(4)]
        string ArchiveId
        {
            get;
            set;
        }

        [DispId(5)]
        bool IsExternalClient
        {
            get;
            set;
        }

        [DispId(6)]
        bool HasImage
        {
            get;
            set;
        }
    }
}
