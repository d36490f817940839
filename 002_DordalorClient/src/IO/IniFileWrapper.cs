using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Dordalor.Client.IO
{
    /// <summary>
    /// Sets one key of an INI file (desktop.ini and the like): the key is replaced in its section,
    /// or added at the section's end, the section added when missing. The file keeps its encoding
    /// (Unicode when new, as Windows writes desktop.ini) and its other lines.
    /// </summary>
    public class IniFileWrapper : IIniFileWrapper
    {
        public void WriteValue(string section, string key, string value, string filePath)
        {
            if (section == null)
            {
                throw new ArgumentNullException(nameof(section));
            }
            if (key == null)
            {
                throw new ArgumentNullException(nameof(key));
            }
            if (filePath == null)
            {
                throw new ArgumentNullException(nameof(filePath));
            }

            Encoding encoding = Encoding.Unicode;
            var lines = new List<string>();
            if (File.Exists(filePath))
            {
                using (var reader = new StreamReader(filePath, Encoding.Default, true))
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        lines.Add(line);
                    }
                    encoding = reader.CurrentEncoding;
                }
            }

            var header = "[" + section + "]";
            var sectionStart = lines.FindIndex(l => string.Equals(l.Trim(), header, StringComparison.OrdinalIgnoreCase));
            if (sectionStart < 0)
            {
                lines.Add(header);
                sectionStart = lines.Count - 1;
            }
            var sectionEnd = lines.FindIndex(sectionStart + 1, l => l.TrimStart().StartsWith("["));
            if (sectionEnd < 0)
            {
                sectionEnd = lines.Count;
            }
            var keyLine = Enumerable.Range(sectionStart + 1, sectionEnd - sectionStart - 1)
                .FirstOrDefault(i => string.Equals(lines[i].Split('=')[0].Trim(), key, StringComparison.OrdinalIgnoreCase));
            if (keyLine > 0)
            {
                if (value == null)
                {
                    lines.RemoveAt(keyLine);
                }
                else
                {
                    lines[keyLine] = key + "=" + value;
                }
            }
            else if (value != null)
            {
                lines.Insert(sectionEnd, key + "=" + value);
            }

            // desktop.ini is often hidden and system: clear those while writing, then set them again.
            var attributes = File.Exists(filePath) ? File.GetAttributes(filePath) : (FileAttributes?)null;
            if (attributes != null)
            {
                File.SetAttributes(filePath, FileAttributes.Normal);
            }
            File.WriteAllLines(filePath, lines, encoding);
            if (attributes != null)
            {
                File.SetAttributes(filePath, attributes.Value);
            }
        }
    }
}
