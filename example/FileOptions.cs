/*
 * Holds options as a string-to-string map that Read fills from a key=value text file and Write
 * saves back, one pair per line. The typed getters and setters convert through that map as text. A
 * getter returns its default when the key is absent or its text does not parse, and passwords pass
 * through the same map unchanged. Program uses it both ways: Read followed by getters when
 * loading, and a fresh instance, setters and Write when saving.
 */
using System.Collections.Generic;
using System.IO;
using Sysavik.NetViewer.Plugins.API;

namespace Example
{
    /// <summary>
    /// Options in a plain "key=value" file; an absent key gives the default. Passwords live in the
    /// same file.
    /// </summary>
    public class FileOptions : IOptionsLoader, IOptionsWriter
    {
        /// <summary>
        /// Keys are trimmed on read, but values are kept exactly as written, spaces included. A
        /// later duplicate key replaces an earlier one.
        /// </summary>
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();

        public static FileOptions Read(string file)
        {
            var options = new FileOptions();
            // A null or absent file gives an empty map, so every getter returns its default.
            if (file != null && File.Exists(file))
            {
                foreach (string line in File.ReadAllLines(file))
                {
                    int ix = line.IndexOf('=');
                    // The ix > 0 test skips lines with no '=' and lines whose key would be empty.
                    // For "port = 161" the key is "port" and the value is " 161".
                    if (ix > 0)
                    {
                        options.values[line.Substring(0, ix).Trim()] = line.Substring(ix + 1);
                    }
                }
            }
            return options;
        }

        public void Write(string file)
        {
            var lines = new List<string>();
            foreach (KeyValuePair<string, string> pair in values)
            {
                lines.Add(pair.Key + "=" + pair.Value);
            }
            // Replaces the whole file; the lines follow the dictionary's enumeration order.
            File.WriteAllLines(file, lines);
        }

        public string GetStringDef(string name, string def)
        {
            string value;
            return values.TryGetValue(name, out value) ? value : def;
        }

        public int GetIntDef(string name, int def)
        {
            int value;
            // A missing key yields "", which fails to parse and falls back to def. The value "
            // 161" parses as 161, because int.TryParse allows leading and trailing white space.
            return int.TryParse(GetStringDef(name, ""), out value) ? value : def;
        }

        public long GetLongDef(string name, long def)
        {
            long value;
            return long.TryParse(GetStringDef(name, ""), out value) ? value : def;
        }

        public bool GetBoolDef(string name, bool def)
        {
            bool value;
            // bool.TryParse accepts "True" and "False" in any case, which matches what SetBool
            // writes through bool.ToString.
            return bool.TryParse(GetStringDef(name, ""), out value) ? value : def;
        }

        public string GetPassword(string name)
        {
            return GetStringDef(name, "");
        }

        public void SetString(string name, string value)
        {
            values[name] = value;
        }

        public void SetInt(string name, int value)
        {
            SetString(name, value.ToString());
        }

        public void SetLong(string name, long value)
        {
            SetString(name, value.ToString());
        }

        public void SetBool(string name, bool value)
        {
            SetString(name, value.ToString());
        }

        public void SetPassword(string name, string value)
        {
            SetString(name, value);
        }
    }
}
