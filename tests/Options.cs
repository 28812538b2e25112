using System.Collections.Generic;
using Sysavik.NetViewer.Plugins.API;

namespace Sysavik.NetViewer.Plugins.Tests
{
    /// <summary>
    /// Options kept in a dictionary, loaded and written as a host does through the two interfaces.
    /// </summary>
    public class Options : Dictionary<string, string>, IOptionsLoader, IOptionsWriter
    {
        public int GetIntDef(string name, int def) { string v; return TryGetValue(name, out v) ? int.Parse(v) : def; }
        public long GetLongDef(string name, long def) { string v; return TryGetValue(name, out v) ? long.Parse(v) : def; }
        public bool GetBoolDef(string name, bool def) { string v; return TryGetValue(name, out v) ? bool.Parse(v) : def; }
        public string GetStringDef(string name, string def) { string v; return TryGetValue(name, out v) ? v : def; }
        public string GetPassword(string name) { return GetStringDef(name, ""); }
        public void SetInt(string name, int value) { this[name] = value.ToString(); }
        public void SetLong(string name, long value) { this[name] = value.ToString(); }
        public void SetBool(string name, bool value) { this[name] = value.ToString(); }
        public void SetString(string name, string value) { this[name] = value; }
        public void SetPassword(string name, string value) { this[name] = value; }
    }
}
