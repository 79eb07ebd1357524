using System.Runtime.InteropServices;
using System.Text;

namespace Config.WinAPIHelper
{
    /// <summary>
    /// Path helpers of the Windows API.
    /// </summary>
    public static class IO
    {
        /// <summary>
        /// The 8.3 form of an existing path, or the path as it is when Windows has no short form
        /// for it (a missing path).
        /// </summary>
        public static string LongPathToShortPath(string longPath)
        {
            StringBuilder shortPath = new StringBuilder(260);
            uint length = GetShortPathNameW(longPath, shortPath, (uint)shortPath.Capacity);
            if (length > shortPath.Capacity)
            {
                shortPath.Capacity = (int)length;
                length = GetShortPathNameW(longPath, shortPath, length);
            }
            return length == 0 ? longPath : shortPath.ToString();
        }

        [DllImport("kernel32.dll", CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern uint GetShortPathNameW(string longPath, StringBuilder shortPath, uint bufferLength);
    }
}
