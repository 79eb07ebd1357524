/*
 * Dual COM interface for a request to add an external messaging client; callers bind late through
 * the DispId values or early through the vtable, so neither ids nor member order may change
 * without breaking built clients.
 */
using System;
using System.Runtime.InteropServices;

namespace Valvivex.Archive.Server.ZenriLin.ComDto
{
    [Guid("1202ebd7-cb7e-442d-b8b8-5b924a7d5001")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IComAddExternalMessageClientRequest
    {
        [DispId(1)]
        int ArchiveId
        {
            get;
            set;
        }

        [DispId(2)]
        string Username
        {
            get;
            set;
        }

        [DispId(3)]
        string Password
        {
            get;
            set;
        }
        
        [DispId(4)]
        string Name
        {
            get;
            set;
        }

        [DispId(5)]
        bool Unconditional
        {
            get;
            set;
        }

    }
}
