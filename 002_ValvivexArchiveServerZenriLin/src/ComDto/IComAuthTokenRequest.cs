/*
 * Dual COM interface implemented by ComAuthTokenRequest; its three DispIds must stay fixed for
 * late-bound callers.
 */
using System.Runtime.InteropServices;

namespace Valvivex.Archive.Server.ZenriLin.ComDto
{
    [Guid("1202ebd7-cb7e-442d-b8b8-5b924a7db001")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IComAuthTokenRequest{
        [DispId(1)]
        string ArchiveId { get; set; }
        [DispId(2)]
        string Username { get; set; }
        [DispId(3)]
        string Password { get; set; }
    }
}
