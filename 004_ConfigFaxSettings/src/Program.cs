/*
 * Entry point: first sets process-wide COM security through InitDCOM, then enables visual styles
 * and runs the fax settings form until it closes.
 */
#region

using System;

#endregion

namespace Config.FaxSettings
{
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            new InitDCOM();

            System.Windows.Forms.Application.EnableVisualStyles();
            System.Windows.Forms.Application.SetCompatibleTextRenderingDefault(false);

            System.Windows.Forms.Application.Run(new FaxSettingsView());
        }
    }
}
