/*
 * Dual COM interface implemented by ComRemoveExternalMessageClientRequest, whose Password accepts
 * and returns plain text while the inherited request stores it Base64-encoded.
 */
using System;
using System.Runtime.InteropServices;

namespace Valvivex.Archive.Server.ZenriLin.ComDto
{
    [Guid("1202ebd7-cb7e-442d-b8b8-5b924a7d7001")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IComRemoveExternalMessageClientRequest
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
    } 
}
