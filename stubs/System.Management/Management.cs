// Stand-in for System.Management, the client of WMI, the management service of a Windows host,
// which can't be had here (Mono's System.Management throws NotImplementedException). It holds the
// instances of a host's WMI classes in a plain text file named by the environment variable
// WMI_DATA_FILE, and executes the WQL the WMI, DriveFreeSpace and Temperature plug-ins send
// against them. Only the members those plug-ins call are here.
//
// Data file: one instance a line, "<namespace> <class> <name>=<value> ...", a value with spaces
// in double quotes, "#" starts a comment line. For example:
//   root\cimv2 Win32_Volume DriveLetter=C: DriveType=3 FreeSpace=1073741824
using System.Collections.Generic;
using System.IO;
using System.Security;
using System.Text;

namespace System.Management
{
    public class ConnectionOptions
    {
        public string Username { get; set; }
        public SecureString SecurePassword { get; set; }
        public TimeSpan Timeout { get; set; }
    }

    public class EnumerationOptions
    {
        public TimeSpan Timeout { get; set; }
        public bool ReturnImmediately { get; set; }
        public bool Rewindable { get; set; }
        public bool EnumerateDeep { get; set; }
    }

    /// <summary>
    /// A path \\host\namespace; the stand-in serves every host from the one data file.
    /// </summary>
    public class ManagementScope
    {
        internal readonly string Namespace;

        /// <summary>
        /// This stub ignores the host in the path and the options and never connects; the real
        /// ManagementScope uses them to connect to the named host.
        /// </summary>
        public ManagementScope(string path, ConnectionOptions options)
        {
            string rest = path.TrimStart('\\', '/');
            int ix = rest.IndexOfAny(new[] { '\\', '/' });
            Namespace = ix < 0 ? "" : rest.Substring(ix + 1).Replace('/', '\\');
        }
    }

    public class ObjectQuery
    {
        internal readonly string QueryString;

        public ObjectQuery(string query)
        {
            QueryString = query;
        }
    }

    public class SelectQuery : ObjectQuery
    {
        public SelectQuery(string query)
            : base(query)
        {
        }
    }

    public class PropertyData
    {
        internal PropertyData(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        /// <summary>
        /// A number as long, anything else as string; null where the instance lacks it.
        /// </summary>
        public object Value { get; private set; }
    }

    public class ManagementBaseObject : IDisposable
    {
        internal ManagementBaseObject(List<PropertyData> properties)
        {
            Properties = properties;
        }

        public List<PropertyData> Properties { get; private set; }

        public void Dispose()
        {
        }
    }

    public class ManagementObjectSearcher : IDisposable
    {
        private readonly ManagementScope scope;
        private readonly ObjectQuery query;

        /// <summary>
        /// The options are ignored, so Timeout and ReturnImmediately have no effect in this stub.
        /// </summary>
        public ManagementObjectSearcher(ManagementScope scope, ObjectQuery query, EnumerationOptions options)
        {
            this.scope = scope;
            this.query = query;
        }

        /// <summary>
        /// SELECT names | * FROM class [WHERE …] over the instances of the scope's namespace; a
        /// query it can't parse, an unknown namespace or no data file throws, as WMI does.
        /// </summary>
        public List<ManagementBaseObject> Get()
        {
            // This stub reports errors as InvalidOperationException or FormatException and returns
            // a List. System.Management reports ManagementException and returns a
            // ManagementObjectCollection.
            Wql wql = new Wql(query.QueryString);
            List<Instance> instances = Instance.Load();
            if (!instances.Exists(i => Same(i.Namespace, scope.Namespace)))
            {
                throw new InvalidOperationException("Invalid namespace: " + scope.Namespace);
            }

            var result = new List<ManagementBaseObject>();
            foreach (Instance instance in instances)
            {
                if (Same(instance.Namespace, scope.Namespace) && Same(instance.Class, wql.Class) && wql.Matches(instance))
                {
                    var properties = new List<PropertyData>();
                    foreach (string name in wql.Names ?? instance.Names)
                    {
                        properties.Add(new PropertyData(name, instance.Get(name)));
                    }
                    result.Add(new ManagementBaseObject(properties));
                }
            }
            return result;
        }

        internal static bool Same(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        public void Dispose()
        {
        }
    }

    internal class Instance
    {
        public string Namespace;
        public string Class;
        public readonly List<string> Names = new List<string>();
        private readonly List<object> values = new List<object>();

        public object Get(string name)
        {
            int ix = Names.FindIndex(n => ManagementObjectSearcher.Same(n, name));
            return ix < 0 ? null : values[ix];
        }

        public static List<Instance> Load()
        {
            string file = Environment.GetEnvironmentVariable("WMI_DATA_FILE");
            if (string.IsNullOrEmpty(file) || !File.Exists(file))
            {
                throw new InvalidOperationException("No WMI data file: set WMI_DATA_FILE");
            }

            var instances = new List<Instance>();
            foreach (string line in File.ReadAllLines(file))
            {
                List<string> words = Split(line);
                if (words.Count < 2 || words[0].StartsWith("#"))
                {
                    continue;
                }
                var instance = new Instance { Namespace = words[0], Class = words[1] };
                for (int i = 2; i < words.Count; i++)
                {
                    int eq = words[i].IndexOf('=');
                    if (eq > 0)
                    {
                        string text = words[i].Substring(eq + 1);
                        long number;
                        instance.Names.Add(words[i].Substring(0, eq));
                        // Values are typed only as long or string here, whereas WMI gives each
                        // property its CIM type, such as a ulong for a uint64.
                        instance.values.Add(long.TryParse(text, out number) ? (object)number : text);
                    }
                }
                instances.Add(instance);
            }
            return instances;
        }

        private static List<string> Split(string line)
        {
            var words = new List<string>();
            var word = new StringBuilder();
            bool quoted = false;
            foreach (char c in line + " ")
            {
                if (c == '"')
                {
                    quoted = !quoted;
                }
                else if (char.IsWhiteSpace(c) && !quoted)
                {
                    if (word.Length > 0)
                    {
                        words.Add(word.ToString());
                        word.Clear();
                    }
                }
                else
                {
                    word.Append(c);
                }
            }
            return words;
        }
    }

    /// <summary>
    /// The WQL the plug-ins send: SELECT names | * FROM class [WHERE cond], where cond joins
    /// "name = 'text'", "name = number" and "name IS NOT NULL" by AND and OR (AND binds tighter).
    /// Names, keywords and text compare case-insensitively.
    /// </summary>
    internal class Wql
    {
        public readonly List<string> Names;
        public readonly string Class;
        private readonly List<string> tokens = new List<string>();
        private readonly List<List<Func<Instance, bool>>> where = new List<List<Func<Instance, bool>>>();
        private int position;

        /// <summary>
        /// Only this subset of WQL parses here. Operators that WMI accepts, such as &lt;, &gt; or
        /// LIKE, throw FormatException in this stub.
        /// </summary>
        public Wql(string query)
        {
            Tokenize(query ?? "");
            Expect("SELECT");
            if (Peek() == "*")
            {
                position++;
            }
            else
            {
                Names = new List<string> { Name() };
                while (Accept(","))
                {
                    Names.Add(Name());
                }
            }
            Expect("FROM");
            Class = Name();
            if (Accept("WHERE"))
            {
                do
                {
                    var all = new List<Func<Instance, bool>> { Condition() };
                    while (Accept("AND"))
                    {
                        all.Add(Condition());
                    }
                    where.Add(all);
                }
                while (Accept("OR"));
            }
            if (position < tokens.Count)
            {
                throw new FormatException("Invalid query: " + query);
            }
        }

        public bool Matches(Instance instance)
        {
            return where.Count == 0 || where.Exists(all => all.TrueForAll(c => c(instance)));
        }

        private Func<Instance, bool> Condition()
        {
            string name = Name();
            if (Accept("IS"))
            {
                Expect("NOT");
                Expect("NULL");
                return i => i.Get(name) != null;
            }
            Expect("=");
            string literal = Next();
            if (literal[0] == '\'' || literal[0] == '"')
            {
                string text = literal.Substring(1);
                return i => i.Get(name) != null && ManagementObjectSearcher.Same(i.Get(name).ToString(), text);
            }
            long number;
            if (!long.TryParse(literal, out number))
            {
                throw new FormatException("Invalid value: " + literal);
            }
            return i => i.Get(name) is long && (long)i.Get(name) == number;
        }

        private void Tokenize(string query)
        {
            for (int i = 0; i < query.Length;)
            {
                char c = query[i];
                if (char.IsWhiteSpace(c))
                {
                    i++;
                }
                else if (c == '\'' || c == '"')
                {
                    int end = query.IndexOf(c, i + 1);
                    if (end < 0)
                    {
                        throw new FormatException("Unterminated string in query");
                    }
                    // A string token keeps its opening quote to tell it from a name.
                    tokens.Add(query.Substring(i, end - i));
                    i = end + 1;
                }
                else if (char.IsLetterOrDigit(c) || c == '_' || c == '-')
                {
                    int start = i;
                    while (i < query.Length && (char.IsLetterOrDigit(query[i]) || query[i] == '_' || query[i] == '-'))
                    {
                        i++;
                    }
                    tokens.Add(query.Substring(start, i - start));
                }
                else
                {
                    tokens.Add(c.ToString());
                    i++;
                }
            }
        }

        private string Peek()
        {
            return position < tokens.Count ? tokens[position] : "";
        }

        private string Next()
        {
            if (position >= tokens.Count)
            {
                throw new FormatException("Unexpected end of query");
            }
            return tokens[position++];
        }

        private bool Accept(string word)
        {
            if (ManagementObjectSearcher.Same(Peek(), word))
            {
                position++;
                return true;
            }
            return false;
        }

        private void Expect(string word)
        {
            if (!Accept(word))
            {
                throw new FormatException("Expected " + word + " in query");
            }
        }

        private string Name()
        {
            string name = Next();
            if (!(char.IsLetter(name[0]) || name[0] == '_'))
            {
                throw new FormatException("Expected a name in query, found " + name);
            }
            return name;
        }
    }
}
