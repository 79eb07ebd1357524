using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Config.WinAPIHelper
{
    /// <summary>
    /// Reads and writes an INI file the way the Windows profile functions do: section and key
    /// names are matched without regard to case, every write goes to the file at once, and a
    /// missing key reads as an empty string.
    /// </summary>
    public class IniEdit
    {
        private readonly string _path;

        /// <summary>
        /// Section used by ReadKey, WriteKey and DeleteKey.
        /// </summary>
        public string Section { get; set; }

        /// <summary>
        /// True when the file existed when this instance was made.
        /// </summary>
        public bool Valid { get; private set; }

        public IniEdit(string path)
        {
            _path = path;
            Valid = File.Exists(path);
        }

        public IniEdit(string path, string section) : this(path)
        {
            Section = section;
        }

        public string ReadKey(string key)
        {
            return ReadKeyInSection(key, Section);
        }

        /// <summary>
        /// The number a key holds, or 0 when it is missing or no number.
        /// </summary>
        public int ReadKeyAsInt(string key)
        {
            int value;
            return int.TryParse(ReadKey(key), out value) ? value : 0;
        }

        public string ReadKeyInSection(string key, string section)
        {
            List<string> lines = ReadLines();
            int start = FindSection(lines, section);
            if (start < 0) return "";
            int index = FindKey(lines, start, key);
            if (index < 0) return "";
            string line = lines[index];
            return line.Substring(line.IndexOf('=') + 1).Trim();
        }

        public void WriteKey(string key, string value)
        {
            WriteKeyInSection(key, value, Section);
        }

        /// <summary>
        /// Sets the key, keeping the spelling of a key that is there, and adding the section at
        /// the end of the file and the key at the end of its section where they are missing.
        /// </summary>
        public void WriteKeyInSection(string key, string value, string section)
        {
            List<string> lines = ReadLines();
            int start = FindSection(lines, section);
            if (start < 0)
            {
                lines.Add("[" + section + "]");
                start = lines.Count - 1;
            }
            int index = FindKey(lines, start, key);
            if (index >= 0)
            {
                lines[index] = lines[index].Substring(0, lines[index].IndexOf('=')) + "=" + value;
            }
            else
            {
                lines.Insert(SectionEnd(lines, start), key + "=" + value);
            }
            WriteLines(lines);
        }

        public void DeleteKey(string key)
        {
            DeleteKeyInSection(key, Section);
        }

        public void DeleteKeyInSection(string key, string section)
        {
            List<string> lines = ReadLines();
            int start = FindSection(lines, section);
            if (start < 0) return;
            int index = FindKey(lines, start, key);
            if (index < 0) return;
            lines.RemoveAt(index);
            WriteLines(lines);
        }

        /// <summary>
        /// Removes the section with all its keys.
        /// </summary>
        public void DeleteSection(string section)
        {
            List<string> lines = ReadLines();
            int start = FindSection(lines, section);
            if (start < 0) return;
            lines.RemoveRange(start, SectionEnd(lines, start) - start);
            WriteLines(lines);
        }

        private List<string> ReadLines()
        {
            return File.Exists(_path) ? new List<string>(File.ReadAllLines(_path, Encoding.Default)) : new List<string>();
        }

        private void WriteLines(List<string> lines)
        {
            File.WriteAllLines(_path, lines.ToArray(), Encoding.Default);
        }

        private static bool IsSectionLine(string line)
        {
            string trimmed = line.Trim();
            return trimmed.StartsWith("[") && trimmed.EndsWith("]");
        }

        /// <summary>
        /// Index of the section's header line, or -1.
        /// </summary>
        private static int FindSection(List<string> lines, string section)
        {
            for (int i = 0; i < lines.Count; i++)
            {
                string trimmed = lines[i].Trim();
                if (IsSectionLine(trimmed) &&
                    string.Equals(trimmed.Substring(1, trimmed.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Index after the last line that belongs to the section starting at start; blank lines at
        /// its end stay with the next section.
        /// </summary>
        private static int SectionEnd(List<string> lines, int start)
        {
            int end = start + 1;
            while (end < lines.Count && !IsSectionLine(lines[end])) end++;
            while (end > start + 1 && lines[end - 1].Trim().Length == 0) end--;
            return end;
        }

        /// <summary>
        /// Index of the key's line in the section starting at start, or -1.
        /// </summary>
        private static int FindKey(List<string> lines, int start, string key)
        {
            for (int i = start + 1; i < lines.Count && !IsSectionLine(lines[i]); i++)
            {
                int equals = lines[i].IndexOf('=');
                if (equals > 0 && string.Equals(lines[i].Substring(0, equals).Trim(), key.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
