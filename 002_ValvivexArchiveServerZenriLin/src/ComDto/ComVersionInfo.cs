/*
 * Wraps the web VersionInfo for COM callers; the parameterless constructor lets COM create
 * instances, and the copy constructor takes over all four version fields, throwing
 * NullReferenceException on null.
 */
using System;
using System.Runtime.InteropServices;
using Valvivex.Archive.Server.ZenriLin.WebDto;

namespace Valvivex.Archive.Server.ZenriLin.ComDto
{
    [Guid("1202ebd7-cb7e-442d-b8b8-5b924a7d4000")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ComSourceInterfaces(typeof(IComVersionInfoEvents))]
    public class ComVersionInfo : VersionInfo, IComVersionInfo
    {
        public ComVersionInfo() { }
        public ComVersionInfo(VersionInfo copyFrom)
        {
            ProductName = copyFrom.ProductName;
            MajorVersion = copyFrom.MajorVersion;
            MinorVersion = copyFrom.MinorVersion;
            BuildNumber = copyFrom.BuildNumber;
        }
    }
}
