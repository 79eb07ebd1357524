using System.Collections.Generic;

namespace Sepia
{
    /// <summary>
    /// The print job as the ticket describes it: name, page count, paper size in tenths of a
    /// millimetre, and one TIFF file per page.
    /// </summary>
    public class PrintData
    {
        public string DocumentName { get; set; } = "";
        public int DocumentPages { get; set; }
        public int DocumentWidth { get; set; }
        public int DocumentHeight { get; set; }
        public List<string> Images { get; } = new List<string>();
    }
}
