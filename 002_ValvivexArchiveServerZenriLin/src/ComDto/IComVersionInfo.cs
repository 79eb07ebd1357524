/*
 * Dual COM interface implemented by ComVersionInfo; all four members are strings, so major and
 * minor versions reach callers as text, and each keeps its fixed DispId.
 */
using System;
using System.Runtime.InteropServices;

namespace Valvivex.Archive.Server.ZenriLin.ComDto
{
    [Guid("1202ebd7-cb7e-442d-b8b8-5b924a7d4001")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    [ComVisible(true)]
    public interface IComVersionInfo
    {
        [DispId(1)]
        string ProductName
        {
            get;
            set;
        }

        [DispId(2)]
        string MajorVersion
        {
            get;
            set;
        }

        [DispId(3)]
        string MinorVersion
        {
            get;
            set;
        }

        [DispId(4)]
        string BuildNumber
        {
            get;
            set;
        }
    }
}
