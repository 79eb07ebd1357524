/*
 * Entry point that sets process-wide DCOM security, then runs FormMain as the Windows Forms main
 * window.
 */
using System;
using System.Windows.Forms;
using Config.Setup;
namespace Config.Setup {
    internal static class Program {
        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main() {
             
            // Constructed first, so that COM security is set before the form makes any other COM
            // calls.
            new InitDCOM();

            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);
            System.Windows.Forms.Application.Run(new FormMain());
        }
    }
}
