using System.Runtime.InteropServices;

namespace Valvivex.Archive.Server.ZenriLin.ComDto
{
    // The event source interfaces of the COM classes; the classes raise no events yet, so COM
    // clients that connect to them receive none.

    [Guid("1202ebd7-cb7e-442d-b8b8-5b924a7db002")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IComAuthTokenRequestEvents
    {
    }

    [Guid("1202ebd7-cb7e-442d-b8b8-5b924a7d7002")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IComRemoveExternalMessageClientRequestEvents
    {
    }

    [Guid("1202ebd7-cb7e-442d-b8b8-5b924a7d4002")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IComVersionInfoEvents
    {
    }

    [Guid("1202ebd7-cb7e-442d-b8b8-5b924a7d1002")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IComMessagingClientRequestEvents
    {
    }

    [Guid("1202ebd7-cb7e-442d-b8b8-5b924a7d2002")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IComAddExternalMessageRequestEvents
    {
    }

    [Guid("1202ebd7-cb7e-442d-b8b8-5b924a7d3002")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IComMessageEvents
    {
    }

    [Guid("1202ebd7-cb7e-442d-b8b8-5b924a7d5002")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IComAddExternalMessageClientRequestEvents
    {
    }

    [Guid("1202ebd7-cb7e-442d-b8b8-5b924a7d6002")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IComMessagingClientEvents
    {
    }

    [Guid("1202ebd7-cb7e-442d-b8b8-5b924a7d8002")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IComExternalMessagingClientRequestEvents
    {
    }

    [Guid("1202ebd7-cb7e-442d-b8b8-5b924a7d9002")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IComExternalClientDataEvents
    {
    }

    [Guid("1202ebd7-cb7e-442d-b8b8-5b924a7da002")]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    [ComVisible(true)]
    public interface IComExternalClientDocumentPageVersionEvents
    {
    }
}
