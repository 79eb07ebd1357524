using System;
using IWshRuntimeLibrary;

namespace Config.WinAPIHelper
{
    /// <summary>
    /// A Windows shortcut (.lnk), written through the Windows Script Host's shortcut object.
    /// </summary>
    public class ShellLink : IDisposable
    {
        /// <summary>
        /// Window state of the started program, with the values of the shortcut's WindowStyle.
        /// </summary>
        public enum LinkDisplayMode
        {
            edmNormal = 1,
            edmMaximized = 3,
            edmMinimized = 7
        }

        private WshShell _shell = new WshShell();

        public string Target { get; set; } = "";
        public string WorkingDirectory { get; set; } = "";
        public string Description { get; set; } = "";
        public LinkDisplayMode DisplayMode { get; set; } = LinkDisplayMode.edmNormal;

        /// <summary>
        /// Writes the shortcut file at the path.
        /// </summary>
        public void Save(string linkFile)
        {
            IWshShortcut shortcut = (IWshShortcut)_shell.CreateShortcut(linkFile);
            shortcut.TargetPath = Target;
            shortcut.WorkingDirectory = WorkingDirectory;
            shortcut.Description = Description;
            shortcut.WindowStyle = (int)DisplayMode;
            shortcut.Save();
        }

        public void Dispose()
        {
            _shell = null;
        }
    }
}
