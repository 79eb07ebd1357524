using Config.WinAPIHelper;

namespace Sepia
{
    /// <summary>
    /// The ticket file of a print job, read with defaults for missing keys.
    /// </summary>
    public class IniFile
    {
        private readonly IniEdit _ini;

        public IniFile(string path)
        {
            _ini = new IniEdit(path);
        }

        public string IniReadValue(string section, string key, string defaultValue)
        {
            string value = _ini.ReadKeyInSection(key, section);
            return value.Length > 0 ? value : defaultValue;
        }

        /// <summary>
        /// The number the key holds, or the default when it is missing or no number.
        /// </summary>
        public int IniReadValue(string section, string key, int defaultValue)
        {
            int value;
            return int.TryParse(_ini.ReadKeyInSection(key, section), out value) ? value : defaultValue;
        }
    }
}
