using System.Diagnostics;
using System.Threading;
using Sysavik.NetViewer.Plugins.API;
using Xunit;

namespace Sysavik.NetViewer.Plugins.Tests
{
    /// <summary>
    /// Drives a scanner as a host does: BeginScan, then Tick every 100 ms until the callback comes.
    /// </summary>
    public static class Host
    {
        public static ScanResult Scan(Plugin plugin, string address, ScannerOptions options, Account account = null)
        {
            ScanResult result = null;
            int calls = 0;
            var done = new ManualResetEventSlim();
            Scanner scanner = plugin.CreateScanner(address, account ?? Account.Empty, options,
                (s, r, u) => { result = r; Interlocked.Increment(ref calls); done.Set(); }, null);
            scanner.BeginScan();
            var watch = Stopwatch.StartNew();
            while (!done.Wait(100) && watch.ElapsedMilliseconds < 20000)
            {
                scanner.Tick();
            }
            Assert.NotNull(result);
            // A scanner reports once: later ticks add nothing.
            for (int i = 0; i < 3; i++)
            {
                Thread.Sleep(50);
                scanner.Tick();
            }
            Assert.Equal(1, calls);
            return result;
        }
    }
}
