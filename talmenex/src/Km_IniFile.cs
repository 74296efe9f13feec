using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace talmenex
{
    /// <summary>
    /// ini 文件读写 (kmjxc.ini): sections and keys are matched without case or surrounding blanks, as GetPrivateProfileString does.
    /// A file without a UTF-8 mark is read and written in the system code page.
    /// </summary>
    public class Km_IniFile
    {
        private readonly string _path;
        private bool _bom;

        public Km_IniFile(string path)
        {
            _path = path;
        }

        public string ReadString(string section, string key, string def)
        {
            List<string> lines;
            Encoding enc;
            Load(out lines, out enc);
            int start, end;
            if (!FindSection(lines, section, out start, out end))
            {
                return def;
            }
            for (int i = start + 1; i < end; i++)
            {
                string k, v;
                if (SplitLine(lines[i], out k, out v) && string.Equals(k, key.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    return v;
                }
            }
            return def;
        }

        public int ReadInt(string section, string key, int def)
        {
            int value;
            return int.TryParse(ReadString(section, key, def.ToString()).Trim(), out value) ? value : def;
        }

        public void WriteString(string section, string key, string value)
        {
            List<string> lines;
            Encoding enc;
            Load(out lines, out enc);
            string entry = key + "=" + (value ?? "");
            int start, end;
            if (!FindSection(lines, section, out start, out end))
            {
                lines.Add("[" + section + "]");
                lines.Add(entry);
            }
            else
            {
                bool done = false;
                for (int i = start + 1; i < end; i++)
                {
                    string k, v;
                    if (SplitLine(lines[i], out k, out v) && string.Equals(k, key, StringComparison.OrdinalIgnoreCase))
                    {
                        lines[i] = entry;
                        done = true;
                        break;
                    }
                }
                if (!done)
                {
                    int at = end;
                    while (at > start + 1 && lines[at - 1].Trim() == "")
                    {
                        at--;
                    }
                    lines.Insert(at, entry);
                }
            }
            byte[] mark = enc.GetPreamble();
            byte[] body = enc.GetBytes(string.Join("\r\n", lines.ToArray()) + "\r\n");
            if (!_bom)
            {
                mark = new byte[0];
            }
            byte[] data = new byte[mark.Length + body.Length];
            mark.CopyTo(data, 0);
            body.CopyTo(data, mark.Length);
            File.WriteAllBytes(_path, data);
        }

        public void WriteInt(string section, string key, int value)
        {
            WriteString(section, key, value.ToString());
        }

        public void IniWriteValue(string section, string key, string value)
        {
            WriteString(section, key, value);
        }

        private void Load(out List<string> lines, out Encoding enc)
        {
            lines = new List<string>();
            enc = Encoding.Default;
            _bom = false;
            if (!File.Exists(_path))
            {
                return;
            }
            byte[] data = File.ReadAllBytes(_path);
            string text;
            if (data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF)
            {
                enc = new UTF8Encoding(true);
                _bom = true;
                text = Encoding.UTF8.GetString(data, 3, data.Length - 3);
            }
            else
            {
                text = enc.GetString(data);
            }
            lines.AddRange(text.Replace("\r\n", "\n").Split('\n'));
            if (lines.Count > 0 && lines[lines.Count - 1] == "")
            {
                lines.RemoveAt(lines.Count - 1);
            }
        }

        private static bool FindSection(List<string> lines, string section, out int start, out int end)
        {
            start = -1;
            end = lines.Count;
            for (int i = 0; i < lines.Count; i++)
            {
                string t = lines[i].Trim();
                if (t.StartsWith("[") && t.EndsWith("]"))
                {
                    if (start >= 0)
                    {
                        end = i;
                        return true;
                    }
                    if (string.Equals(t.Substring(1, t.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase))
                    {
                        start = i;
                    }
                }
            }
            return start >= 0;
        }

        private static bool SplitLine(string line, out string key, out string value)
        {
            key = value = null;
            string t = line.Trim();
            if (t.Length == 0 || t.StartsWith(";"))
            {
                return false;
            }
            int eq = t.IndexOf('=');
            if (eq <= 0)
            {
                return false;
            }
            key = t.Substring(0, eq).Trim();
            value = t.Substring(eq + 1).Trim();
            return true;
        }
    }
}
