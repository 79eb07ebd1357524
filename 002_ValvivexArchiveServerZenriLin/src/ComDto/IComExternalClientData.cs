/*
 * Dual COM interface for the payload a ComMessage carries: a sync view string, a layer number and
 * a nested page-version object; the lowercase member names are the names COM callers see.
 */
using System;
using System.Runtime.InteropServices;

namespace Valvivex.Archive.Server.ZenriLin.ComDto
{
    [Guid("1202ebd7-cb7e-442d-b8b8-5b924a7d9001")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IComExternalClientData
    {
        [DispId(1)]
        string syncView
        {
            get;
            set;
        }

        [DispId(2)]
        int actualLayer
        {
            get;
            set;
        }

        [DispId(3)]
        ComExternalClientDocumentPageVersion documentPageVersion
        {
            get;
            set;
        }
    }
}
