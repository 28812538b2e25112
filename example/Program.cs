/*
 * Console entry point that loads every concrete plug-in class from the plug-in assembly, then
 * lists them, runs one scan or shows one plug-in's editors. A --wizard flag anywhere in the
 * arguments is removed and copied into the loaded options' IsWizard. Scan and Edit both load
 * options through the plug-in from a key=value file. Scan drives the scanner by polling Tick until
 * its completion callback fires, and Edit saves the applied options into a fresh file that
 * replaces the old one. The exit code is 0 on success, 1 for a failed scan or a cancelled edit,
 * and 2 for bad usage.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Sysavik.NetViewer.Plugins.API;
using Sysavik.NetViewer.Plugins.SNMP;
using Sysavik.NetViewer.Plugins.WMI;

namespace Example
{
    /// <summary>
    /// Does the host's part for the plug-ins: list, scan and edit.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Windows Forms dialogs, shown by Edit and by Browser, need a single-threaded apartment.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            List<Plugin> plugins = LoadPlugins();
            bool wizard = args.Contains("--wizard");
            // After the flag is removed, the positional checks below count only real arguments:
            // "scan X host --wizard" becomes three arguments.
            args = args.Where(a => a != "--wizard").ToArray();

            if (args.Length == 1 && args[0] == "list")
            {
                foreach (Plugin p in plugins)
                {
                    Console.WriteLine("{0}: {1} {2}", p.Name, p.Description, p.Comment);
                }
                return 0;
            }

            // Plug-in names match case-sensitively. An unknown name leaves plugin null, which
            // falls through to the usage message.
            Plugin plugin = args.Length >= 2 ? plugins.FirstOrDefault(p => p.Name == args[1]) : null;
            if (plugin != null && args[0] == "scan" && args.Length >= 3)
            {
                // An optional fourth argument names the options file. Without it,
                // FileOptions.Read(null) gives all defaults.
                return Scan(plugin, args[2], args.Length >= 4 ? args[3] : null, wizard);
            }
            if (plugin != null && args[0] == "edit" && args.Length == 3)
            {
                return Edit(plugin, args[2], wizard);
            }

            Console.Error.WriteLine("usage: Example list | scan <Name> <address> [options-file] [--wizard] | edit <Name> options-file [--wizard]");
            return 2;
        }

        /// <summary>
        /// Each Plugin class of the plug-in assembly, with the Translation from its folder.
        /// </summary>
        private static List<Plugin> LoadPlugins()
        {
            var plugins = new List<Plugin>();
            // Only subclasses of Plugin in Plugin's own assembly are found. Each one needs a
            // public parameterless constructor for Activator.CreateInstance.
            foreach (Type type in typeof(Plugin).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(Plugin)) && !t.IsAbstract))
            {
                var plugin = (Plugin)Activator.CreateInstance(type);
                var translation = new Translation();
                // The translation file is looked up under the executable's folder by plugin.Name,
                // so Name must already work before Translation is assigned.
                string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", "Plugins", plugin.Name, "Translation.txt");
                if (File.Exists(file))
                {
                    foreach (string line in File.ReadAllLines(file))
                    {
                        int ix = line.IndexOf('=');
                        if (ix > 0)
                        {
                            // Unlike FileOptions, keys are not trimmed here, so spaces before '='
                            // become part of the key.
                            translation[line.Substring(0, ix)] = line.Substring(ix + 1);
                        }
                    }
                }
                plugin.Translation = translation;
                plugins.Add(plugin);
            }
            // Sorting by name fixes both the list output order and which plug-in FirstOrDefault
            // picks when names repeat.
            return plugins.OrderBy(p => p.Name).ToList();
        }

        private static ScannerOptions LoadOptions(Plugin plugin, FileOptions file, bool wizard)
        {
            ScannerOptions options = plugin.LoadOptions(file);
            // This is set after the plug-in has loaded its options, so the command-line flag
            // overrides any IsWizard value the plug-in set.
            options.IsWizard = wizard;
            return options;
        }

        private static int Scan(Plugin plugin, string address, string optionsFile, bool wizard)
        {
            ScannerOptions options = LoadOptions(plugin, FileOptions.Read(optionsFile), wizard);
            ScanResult result = null;
            var done = new ManualResetEvent(false);
            // The callback stores the result and sets done; the final argument is passed as null.
            Scanner scanner = plugin.CreateScanner(address, Account.Empty, options, (s, r, u) => { result = r; done.Set(); }, null);
            scanner.BeginScan();
            // Polls every 100 ms and calls Tick each time the scan has not yet finished. The loop
            // ends only when the callback sets done.
            while (!done.WaitOne(100))
            {
                scanner.Tick();
            }

            Console.WriteLine("State: {0}", result.State);
            Console.WriteLine("Value: {0} {1}", result.Value, options.UnitToString(options.MeasureUnit));
            Console.WriteLine("Error code: {0}", result.ErrorCode);
            Console.WriteLine("Details: {0}", result.Details);
            // Only the Active and Warning states count as success.
            return result.State == ResultState.Active || result.State == ResultState.Warning ? 0 : 1;
        }

        /// <summary>
        /// The plug-in's editors one under another; OK applies them and saves into the file.
        /// </summary>
        private static int Edit(Plugin plugin, string optionsFile, bool wizard)
        {
            ScannerOptions options = LoadOptions(plugin, FileOptions.Read(optionsFile), wizard);
            var browser = new Browser();
            // Only SNMP and WMI options take a browser; options of any other type are left as
            // loaded.
            if (options is SnmpOptions)
            {
                ((SnmpOptions)options).MibBrowser = browser;
            }
            if (options is WmiOptions)
            {
                ((WmiOptions)options).WmiBrowser = browser;
            }

            List<IPluginEditor> editors = plugin.GetEditors().ToList();
            using (var form = new Form { Text = plugin.Name, AutoSize = true, AutoSizeMode = AutoSizeMode.GrowAndShrink })
            {
                var panel = new FlowLayoutPanel { FlowDirection = FlowDirection.TopDown, AutoSize = true, WrapContents = false, Dock = DockStyle.Fill };
                foreach (IPluginEditor editor in editors)
                {
                    // Each editor must also be a Control, or this cast throws.
                    panel.Controls.Add((Control)editor);
                }
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                var buttons = new FlowLayoutPanel { AutoSize = true };
                buttons.Controls.Add(ok);
                buttons.Controls.Add(cancel);
                panel.Controls.Add(buttons);
                form.Controls.Add(panel);
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                // Init after the editors are placed, so an editor can find its siblings.
                foreach (IPluginEditor editor in editors)
                {
                    editor.Init(options);
                }

                // Editors apply their values only after OK, so a cancel leaves the options file
                // unchanged.
                if (form.ShowDialog() != DialogResult.OK)
                {
                    return 1;
                }
                foreach (IPluginEditor editor in editors)
                {
                    editor.Apply(options);
                }
            }

            // A fresh FileOptions holds only what Save sets, so any key in the old file that Save
            // does not write is dropped when Write replaces the file.
            var file = new FileOptions();
            options.Save(file);
            file.Write(optionsFile);
            return 0;
        }
    }
}
