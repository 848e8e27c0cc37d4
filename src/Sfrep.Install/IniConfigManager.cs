namespace Sfrep.Install
{
    using System;
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Holds the lines of an ini file and writes entries into them.
    /// </summary>
    public class IniConfigManager
    {
        private readonly string path;
        private readonly List<string> lines;

        public IniConfigManager(string path)
        {
            this.path = path;
            this.lines = new List<string>(File.ReadAllLines(path));
        }

        /// <summary>
        /// Sets key=value in place of the key's line, else at the end of the section, else in a new section.
        /// </summary>
        public void WriteEntry(string section, string key, string value)
        {
            bool inSection = false;
            int insertAt = -1;
            for (int i = 0; i < this.lines.Count; i++)
            {
                string line = this.lines[i].Trim();
                if (line.StartsWith("["))
                {
                    inSection = string.Equals(line.Trim('[', ']').Trim(), section, StringComparison.OrdinalIgnoreCase);
                }
                else if (inSection && line.StartsWith(key, StringComparison.OrdinalIgnoreCase) && line.Substring(key.Length).TrimStart().StartsWith("="))
                {
                    this.lines.RemoveAt(i);
                    insertAt = i;
                    break;
                }

                if (inSection && line.Length > 0)
                {
                    insertAt = i + 1;
                }
            }

            if (insertAt < 0)
            {
                this.lines.Add("[" + section + "]");
                insertAt = this.lines.Count;
            }

            this.lines.Insert(insertAt, key + "=" + value);
            File.WriteAllLines(this.path, this.lines.ToArray());
        }
    }
}
