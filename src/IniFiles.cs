/*
 * Reads and writes single values in a profile file by loading all its lines and matching section
 * headers and keys; each write saves the whole file back. A write changes only the first section
 * with the given name, while a read scans every section with that name and returns the first
 * matching key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace CallaRen
{
    /// <summary>
    /// Reads and writes a profile file: "[Section]" lines, then "key=value" lines (UTF-8).
    /// Section and key names match without regard to case or surrounding blanks.
    /// </summary>
    public class IniFiles
    {
        private readonly string path;

        public IniFiles(string path)
        {
            this.path = path;
        }

        public bool ExistINIFile()
        {
            return File.Exists(path);
        }

        /// <summary>
        /// A header is a trimmed line that starts with '[' and contains ']'. The name is the
        /// trimmed text before the first ']', so " [ Main ] x" gives "Main".
        /// </summary>
        private static bool IsSection(string line, out string name)
        {
            string t = line.Trim();
            name = null;
            if (t.Length < 2 || t[0] != '[' || t.IndexOf(']') < 0)
            {
                return false;
            }
            name = t.Substring(1, t.IndexOf(']') - 1).Trim();
            return true;
        }

        /// <summary>
        /// The key is the text before the first '=', and eq &gt; 0 excludes lines starting with
        /// '=': "pageMax = 32" matches "PAGEMAX".
        /// </summary>
        private static bool IsKey(string line, string key)
        {
            int eq = line.IndexOf('=');
            return eq > 0 && string.Equals(line.Substring(0, eq).Trim(), key.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The first matching key in the first matching section is replaced. Otherwise the entry
        /// goes after that section's last non-blank line, or right after its header, and with no
        /// such section a new one is added at the end of the file.
        /// </summary>
        public void IniWriteValue(string section, string key, string value)
        {
            List<string> lines = File.Exists(path) ? new List<string>(File.ReadAllLines(path, Encoding.UTF8)) : new List<string>();
            string entry = key + "=" + value;
            string name;
            int insertAt = -1;
            bool inSection = false;
            for (int i = 0; i < lines.Count; i++)
            {
                if (IsSection(lines[i], out name))
                {
                    if (inSection)
                    {
                        // The next header ends the matched section, so later sections with the
                        // same name are not searched.
                        break;
                    }
                    inSection = string.Equals(name, section.Trim(), StringComparison.OrdinalIgnoreCase);
                    if (inSection)
                    {
                        insertAt = i + 1;
                    }
                }
                else if (inSection)
                {
                    if (IsKey(lines[i], key))
                    {
                        lines[i] = entry;
                        // Saved as UTF-8 without a byte-order mark, the same as the final write
                        // below.
                        File.WriteAllLines(path, lines.ToArray(), new UTF8Encoding(false));
                        return;
                    }
                    if (lines[i].Trim().Length > 0)
                    {
                        insertAt = i + 1;
                    }
                }
            }
            if (insertAt >= 0)
            {
                lines.Insert(insertAt, entry);
            }
            else
            {
                lines.Add("[" + section + "]");
                lines.Add(entry);
            }
            File.WriteAllLines(path, lines.ToArray(), new UTF8Encoding(false));
        }

        /// <summary>
        /// A missing file, section or key gives "". The value is everything after the first '=',
        /// trimmed, so "a=b=c" gives "b=c".
        /// </summary>
        public string IniReadValue(string section, string key)
        {
            if (!File.Exists(path))
            {
                return "";
            }
            string name;
            bool inSection = false;
            foreach (string line in File.ReadAllLines(path, Encoding.UTF8))
            {
                if (IsSection(line, out name))
                {
                    inSection = string.Equals(name, section.Trim(), StringComparison.OrdinalIgnoreCase);
                }
                else if (inSection && IsKey(line, key))
                {
                    return line.Substring(line.IndexOf('=') + 1).Trim();
                }
            }
            return "";
        }
    }
}
