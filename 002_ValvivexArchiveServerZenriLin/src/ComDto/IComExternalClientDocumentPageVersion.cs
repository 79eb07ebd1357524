/*
 * Dual COM interface holding only the Id of a document page version, the innermost object beneath
 * a message's data.
 */
using System;
using System.Runtime.InteropServices;

namespace Valvivex.Archive.Server.ZenriLin.ComDto
{
    [Guid("1202ebd7-cb7e-442d-b8b8-5b924a7da001")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IComExternalClientDocumentPageVersion
    {
        [DispId(1)]
        string Id
        {
            get;
            set;
        }
    }
}
