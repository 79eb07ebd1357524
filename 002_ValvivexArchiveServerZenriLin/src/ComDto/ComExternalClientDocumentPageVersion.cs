using System.Runtime.InteropServices;
using Valvivex.Archive.Server.ZenriLin.WebDto;

namespace Valvivex.Archive.Server.ZenriLin.ComDto
{
    [Guid("1202ebd7-cb7e-442d-b8b8-5b924a7da000")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ComSourceInterfaces(typeof(IComExternalClientDocumentPageVersionEvents))]
    public class ComExternalClientDocumentPageVersion : ExternalClientDocumentPageVersion, IComExternalClientDocumentPageVersion
    {
        public ExternalClientDocumentPageVersion GetBase()
        {
            return new ExternalClientDocumentPageVersion() { Id = Id };
        }
    }
}
