using System;
using System.Windows.Forms;

namespace Sepia
{
    internal static class Program
    {
        /// <summary>
        /// Archives the print job whose ticket the virtual printer passes as the first argument.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            // The COM security must be set before any COM object is created.
            new CoInitializeSecurityNet().CoInitializeSec();

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormPrinter());
        }
    }
}
