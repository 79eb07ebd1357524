using System.Runtime.InteropServices;
using Valvivex.Archive.Server.ZenriLin.WebDto;

namespace Valvivex.Archive.Server.ZenriLin.ComDto
{
    [Guid("1202ebd7-cb7e-442d-b8b8-5b924a7d9000")]
    [ClassInterface(ClassInterfaceType.None)]
    [ComVisible(true)]
    [ComSourceInterfaces(typeof(IComExternalClientDataEvents))]
    public class ComExternalClientData : ExternalClientData, IComExternalClientData
    {
        /// <summary>
        /// Hides the base property with its COM type; the base holds the same object.
        /// </summary>
        public new ComExternalClientDocumentPageVersion documentPageVersion
        {
            get { return (ComExternalClientDocumentPageVersion)base.documentPageVersion; }
            set { base.documentPageVersion = value; }
        }

        public ExternalClientData GetBase()
        {
            return new ExternalClientData()
            {
                syncView = syncView,
                actualLayer = actualLayer,
                documentPageVersion = documentPageVersion == null ? null : documentPageVersion.GetBase()
            };
        }
    }
}
