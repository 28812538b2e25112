using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Security;
using System.Text;
using System.Windows.Forms;


namespace Sysavik.NetViewer.Plugins.API
{
    /// <summary>
    /// Represents session with back-end component.
    /// </summary>
    public abstract class Scanner
    {
        /// <summary>
        /// Unknown (unmapped exception) error.
        /// </summary>
        public const int UnknownError = 0;
        
        /// <summary>
        /// Error code that programmatically represents 
        /// that requested scanning method is not supported by the plugin.
        /// </summary>
        public const int UnknownScanningMethodError = 10;

        /// <summary>
        /// Error code that programmatically represents 
        /// that unknown exception was thrown within plugin code.
        /// </summary>
        public const int UnknownPluginError = 11;

        /// <summary>
        /// Error code that programmatically represents 
        /// that network request has been timeout.
        /// </summary>
        public const int TimeoutError = 20;

        /// <summary>
        /// Error code that programmatically represents 
        /// that there is no address within request.
        /// </summary>
        public const int EmptyAddressError = 21;

        /// <summary>
        /// Error code that programmatically represents 
        /// that requested address is unknown or invalid.
        /// </summary>
        public const int InvalidAddressError = 22;

        /// <summary>
        /// Error code that programmatically represents 
        /// that requested port is invalid.
        /// </summary>
        public const int InvalidPortNumberError = 23;

        /// <summary>
        /// Error code that programmatically represents 
        /// that the specified Uri is invalid 
        /// because its URI scheme is not supported.
        /// </summary>
        public const int UnknownUriSchemeError = 24;
        
        /// <summary>
        /// Error code that programmatically represents 
        /// access denied.
        /// </summary>
        public const int AccessDeniedError = 25;

        /// <summary>
        /// Error code that programmatically represents 
        /// the specified Uri is invalid. 
        /// This can be caused by a URI being malformed, 
        /// or if an unknown address or port is specified.
        /// </summary>
        public const int InvalidUriError = 26;

        /// <summary>
        /// Describes the first value of the reserved error code range. 
        /// All codes that begin with ReservedCodeRange are reserved 
        /// for internal implementation.
        /// </summary>
        public const int ReservedCodeRange = 40000;


        private readonly string address;
        private readonly ScannerOptions options;
        private readonly ScanCompletedCallback callback;
        private readonly object userObject;


        /// <summary>
        /// Begins scanning.
        /// </summary>
        public abstract void BeginScan();


        /// <summary>
        /// Initializes session with back-end component.
        /// </summary>
        /// <param name="address">IP-address or hostname of target host, resource path, etc.</param>
        /// <param name="callback">Method that will be called when scanning is completed.</param>
        protected Scanner(string address, ScannerOptions options, ScanCompletedCallback callback, object userObject)
        {
            this.address = address;
            this.options = options;
            this.callback = callback;
            this.userObject = userObject;
        }


        /// <summary>
        /// IP-address or hostname of target host, resource path, etc.
        /// </summary>
        public string Address
        {
            get { return address; }
        }


        /// <summary>
        /// Returns hostname or IP-address parsed from <see cref="Address"/>.
        /// </summary>
        public string Host
        {
            get
            {
                if (string.IsNullOrEmpty(address))
                    return "";

                // Handles UNC-style paths: "\\server\share" and "//server/share" both give
                // "server", and a bare "\\" gives "".
                if (address.StartsWith(@"\\") || address.StartsWith("//"))
                {
                    if (address.Length == 2)
                        return "";

                    int ix = address.IndexOfAny(new[] { '\\', '/' }, 2);
                    if (ix >= 0)
                        return address.Substring(2, ix - 2);

                    return address.Substring(2);
                }

                int startIx = address.IndexOf("://");
                if (startIx >= 0)
                {
                    startIx += 3;

                    // An address ending right after "://" has no host part, so an empty host is
                    // returned.
                    if (startIx >= address.Length)
                        return "";

                    int endIx = address.IndexOfAny(new[] { '\\', '/', ':' }, startIx);
                    if (endIx >= 0)
                        return address.Substring(startIx, endIx - startIx);

                    return address.Substring(startIx);
                }

                int ix2 = address.IndexOf(':');
                if (ix2 >= 0)
                    return address.Substring(0, ix2);

                return address;
            }
        }


        /// <summary>
        /// Plugin-specific options.
        /// </summary>
        public ScannerOptions Options
        {
            get { return options; }
        }


        /// <summary>
        /// Calls callback function.
        /// Need to use within code of plugin.
        /// </summary>
        protected void OnCompleted(ScanResult scanResult)
        {
            // The callback runs on whatever thread completes the scan. For DNS-based scanners,
            // this can be a thread-pool thread.
            callback(this, scanResult, userObject);
        }


        /// <summary>
        /// See <see cref="OnCompleted"/>.
        /// </summary>
        protected void OnSucceeded(long value, string message)
        {
            OnCompleted(ScanResult.Succeeded(value, message));
        }


        /// <summary>
        /// See <see cref="OnCompleted"/>.
        /// </summary>
        protected void OnWarning(long value, string message)
        {
            OnCompleted(ScanResult.Warning(value, message));
        }


        /// <summary>
        /// See <see cref="OnCompleted"/>.
        /// </summary>
        protected void OnError(int errorCode, string message)
        {
            OnCompleted(ScanResult.Error(errorCode, message));
        }


        /// <summary>
        /// See <see cref="OnCompleted"/>.
        /// </summary>
        protected void OnError(int errorCode, Exception ex)
        {
            OnCompleted(ScanResult.Error(errorCode, ex));
        }


        /// <summary>
        /// Overridable hook; the default implementation does nothing.
        /// </summary>
        public virtual void Tick()
        {
        }


        /// <summary>
        /// Returns application-specific error code by <see cref="SocketError"/>.
        /// </summary>
        public static int GetSocketErrorCode(SocketError socketError)
        {
            if (socketError == SocketError.TimedOut)
                return TimeoutError;

            // Success and the generic SocketError value carry no specific reason, so both map to
            // UnknownError (0).
            if (socketError == SocketError.SocketError ||
                socketError == SocketError.Success)
                return UnknownError;

            // These two codes are shifted by 12000 instead of 2000. For example, OperationAborted
            // (995) becomes 12995 and IOPending (997) becomes 12997.
            if (socketError == SocketError.OperationAborted || socketError == SocketError.IOPending)
                return (int)socketError + 12000;

            // All other socket errors are shifted by 2000. For example, ConnectionRefused (10061)
            // becomes 12061. This keeps them clear of the small fixed codes declared above.
            return (int)socketError + 2000;
        }


        /// <summary>
        /// Returns application-specific error code by <see cref="IPStatus"/>.
        /// </summary>
        public static int GetIPStatusErrorCode(IPStatus ipStatus)
        {
            if (ipStatus == IPStatus.TimedOut)
                return TimeoutError;

            if (ipStatus == IPStatus.Unknown || ipStatus == IPStatus.Success)
                return UnknownError;

            // IPStatus values pass through unchanged. For example, DestinationHostUnreachable
            // stays 11003.
            return (int)ipStatus;
        }


        /// <summary>
        /// Returns application-specific error code by <see cref="WebExceptionStatus"/>.
        /// </summary>
        public static int GetWebExceptionStatusErrorCode(WebExceptionStatus webExceptionStatus)
        {
            if (webExceptionStatus == WebExceptionStatus.Timeout)
                return TimeoutError;

            if (webExceptionStatus == WebExceptionStatus.Success)
                return UnknownError;

            // Web statuses are shifted by 10000. For example, ConnectFailure (2) becomes 10002.
            return (int)webExceptionStatus + 10000;
        }


        /// <summary>
        /// Checks whether value is in range [from..to].
        /// </summary>
        protected static bool Between(long value, long from, long to)
        {
            // The bounds may be given in either order: Between(5, 10, 1) and Between(5, 1, 10) are
            // both true. Both ends are inclusive.
            return value >= Math.Min(from, to) && value <= Math.Max(from, to);
        }
    }


    /// <summary>
    /// Dictionary of all key-value pairs from Translation.txt file.
    /// </summary>
    public class Translation : Dictionary<string, string>
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public Translation()
        {
        }
    }


    /// <summary>
    /// Scanning component that needs to use DNS-cache.
    /// </summary>
    public abstract class DnsScanner : Scanner
    {        
        /// <summary>
        /// Initializes session with back-end component.
        /// </summary>
        /// <param name="address">IP-address or hostname of target host, resource path, etc.</param>
        /// <param name="callback">Method that will be called when scanning is completed.</param>
        public DnsScanner(string address, ScannerOptions options, ScanCompletedCallback callback, object userObject)
            : base(address, options, callback, userObject)
        {
        }


        /// <summary>
        /// IP-address has been resolved by DNS request.
        /// </summary>
        protected abstract void OnAddressResolved(IPAddress[] ipAddresses);


        /// <summary>
        /// Begins scanning.
        /// </summary>
        public override void BeginScan()
        {
            if (string.IsNullOrEmpty(Address))
            {
                OnError(EmptyAddressError, "");
                return;
            }

            if (string.IsNullOrEmpty(Host))
            {
                OnError(InvalidAddressError, "");
                return;
            }

            IPAddress ip;
            // A literal IP needs no DNS lookup and is reported at once on the calling thread.
            if (IPAddress.TryParse(Host, out ip))
            {
                OnAddressResolved(new[] { ip });
                return;
            }

            // DNS requests can be time consuming!
            // Some plugins can generate over a hundred thousand requests
            //   within only one minute, so we can't resolve address synchronously.
            // It requires to use async-methods. 
            try
            {
                IAsyncResult asyncResult = DnsCache.BeginGetHostAddresses(
                    Host, GetHostAddressesCallback, null);

                // Normally owr APM call should finish asynchronously,
                // but when IP-address is already in DNS cache - 
                // , it may finish synchronously. We need to check it.

                if (asyncResult.CompletedSynchronously)
                    OnDnsCompleted(asyncResult);
            }
            catch (SocketException ex)
            {
                // The catches here also cover exceptions thrown from OnAddressResolved on the
                // synchronous path. Socket errors are mapped, and anything else is reported as
                // InvalidAddressError.
                int errorCode = GetSocketErrorCode(ex.SocketErrorCode);
                OnError(errorCode, ex);
            }
            catch (Exception ex)
            {
                OnError(InvalidAddressError, ex);
            }
        }


        /// <summary>
        /// APM-callback.
        /// </summary>
        private void GetHostAddressesCallback(IAsyncResult res)
        {
            try
            {
                // This runs on a thread-pool thread for asynchronous completions. Any exception,
                // including one thrown by OnAddressResolved, becomes an OnError result instead of
                // escaping the callback.
                if (!res.CompletedSynchronously)
                    OnDnsCompleted(res);
            }
            catch (SocketException ex)
            {
                int errorCode = GetSocketErrorCode(ex.SocketErrorCode);
                OnError(errorCode, ex);
            }
            catch (Exception ex)
            {
                OnError(InvalidAddressError, ex);
            }
        }


        /// <summary>
        /// EndGetHostAddresses-method.
        /// </summary>
        private void OnDnsCompleted(IAsyncResult res)
        {
            // EndGetHostAddresses rethrows a lookup failure. The caller's catch blocks turn it
            // into an error result.
            IPAddress[] ipAddresses = DnsCache.EndGetHostAddresses(Host, res);
            OnAddressResolved(ipAddresses);
        }
    }


    /// <summary>
    /// Class that works with DNS-cache.
    /// DnsScanner-class gets IP-address using this class.
    /// </summary>
    public static class DnsCache
    {
        /// <summary>
        /// Holds the last successful lookup per host string. Keys are used exactly as passed, with
        /// no case folding. A failed lookup removes its entry, so stale addresses are not served
        /// after an error.
        /// </summary>
        private static readonly ConcurrentDictionary<string, IPAddress[]> host2addresses = 
            new ConcurrentDictionary<string, IPAddress[]>();


        /// <summary>
        /// Creates sync. DNS-request (see <see cref="Dns.GetHostAddresses"/>).
        /// </summary>
        /// <param name="address">Can be IP-address, Unicode-hostname or ASCII-encoded hostname (xn--). Not punnycode! </param>
        public static IPAddress[] GetHostAddresses(string address)
        {
            try
            {
                IPAddress[] ipAddresses = Dns.GetHostAddresses(address);
                Register(address, ipAddresses);
                return ipAddresses;
            }
            catch (Exception)
            {
                // A failed lookup drops any cached addresses for this host before rethrowing.
                Unregister(address);
                throw;
            }
        }


        /// <summary>
        /// Begins async. DNS-request (see <see cref="Dns.BeginGetHostAddresses"/>).
        /// </summary>
        /// <param name="address">Can be IP-address, Unicode-hostname or ASCII-encoded hostname (xn--). Not punnycode! </param>
        public static IAsyncResult BeginGetHostAddresses(string address, AsyncCallback callback, object userObj)
        {
            try
            {
                return Dns.BeginGetHostAddresses(address, callback, userObj);
            }
            catch (Exception)
            {
                // A failure to even start the request also clears the cached entry.
                Unregister(address);
                throw;
            }
        }


        /// <summary>
        /// Ends async. DNS-request (see <see cref="Dns.EndGetHostAddresses"/>).
        /// </summary>
        /// <param name="address">Can be IP-address, Unicode-hostname or ASCII-encoded hostname (xn--). Not punnycode! </param>
        public static IPAddress[] EndGetHostAddresses(string address, IAsyncResult res)
        {
            try
            {
                IPAddress[] ipAddresses = Dns.EndGetHostAddresses(res);
                Register(address, ipAddresses);
                return ipAddresses;
            }
            catch (Exception)
            {
                Unregister(address);
                throw;
            }
        }


        private static void Register(string address, IPAddress[] addresses)
        {
            // A later lookup overwrites the earlier result for the same host.
            host2addresses[address] = addresses;
        }


        private static void Unregister(string address)
        {
            IPAddress[] ipAddresses;
            host2addresses.TryRemove(address, out ipAddresses);
        }


        /// <summary>
        /// Returns IP-addresses by hostname (similar to GetHostAddresses-method, but it uses exists DNS-cache).
        /// </summary>
        /// <param name="address">Can be IP-address, Unicode-hostname or ASCII-encoded hostname (xn--). Not punnycode! </param>
        public static IPAddress[] GetIPAddresses(string address)
        {
            IPAddress addr;
            // The address must not be null. Only strings containing a dot after the first
            // character are parsed as literals, so for example "::1" is looked up in the cache
            // instead.
            if (address.IndexOf('.') > 0 && IPAddress.TryParse(address, out addr))
                return new[] { addr };

            IPAddress[] ips;
            // Returns null for a host that has never resolved successfully or whose last lookup
            // failed.
            return host2addresses.TryGetValue(address, out ips)
                ? ips
                : null; // null when unknown (not in cache)
        }
    }


    /// <summary>
    /// Base class for plugin-specific options.
    /// </summary>
    public class ScannerOptions
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ScannerOptions(IOptionsLoader loader)
        {
            // These defaults (5, 3, 0) must match the values Save treats as defaults. Otherwise an
            // omitted option would load back differently.
            TimeoutSec = loader.GetIntDef("Timeout", 5);
            CheckCount = loader.GetIntDef("CheckCount", 3);
            CheckDelayMs = loader.GetIntDef("CheckDelay", 0);

            // This virtual call runs before any derived constructor body, so DefaultUnit overrides
            // must not rely on derived fields. An empty or unrecognised string falls back to
            // DefaultUnit.
            MeasureUnit = UnitFromString(loader.GetStringDef("Unit", ""));
        }


        /// <summary>
        /// true if options are used by creating wizard; otherwise false.
        /// </summary>
        public bool IsWizard { get; set; }


        /// <summary>
        /// Timeout in seconds.
        /// </summary>
        public int TimeoutSec { get; set; }


        /// <summary>
        /// Defines how many times resource will be checked to become inactive.
        /// </summary>
        public int CheckCount { get; set; }


        /// <summary>
        /// Delay between checks in ms.
        /// </summary>
        public int CheckDelayMs { get; set; }


        /// <summary>
        /// Unit measure for scanner value.
        /// </summary>
        public MeasureUnit MeasureUnit { get; set; }


        /// <summary>
        /// Returns default <see cref="MeasureUnit"/>.
        /// </summary>
        public virtual MeasureUnit DefaultUnit
        {
            get { return MeasureUnit.None; }
        }


        /// <summary>
        /// Saves all options.
        /// </summary>
        public virtual void Save(IOptionsWriter writer)
        {
            // The timeout is always written. The other options are written only when they differ
            // from the constructor defaults.
            writer.SetInt("Timeout", TimeoutSec);

            // to reduce size of account file ( save nulls )
            if (CheckCount != 3)
                writer.SetInt("CheckCount", CheckCount);

            if (CheckDelayMs > 0)
                writer.SetInt("CheckDelay", CheckDelayMs);

            // A unit equal to the default is omitted, and loading then restores it through
            // UnitFromString.
            if (MeasureUnit != DefaultUnit)
            {
                string unit = UnitToString(MeasureUnit);
                writer.SetString("Unit", unit);
            }
        }


        private MeasureUnit UnitFromString(string s)
        {
            MeasureUnit res;
            // Parsing ignores case and also accepts numeric strings, so "msec" and "37" are both
            // read.
            return Enum.TryParse(s, true, out res) 
                ? res 
                : DefaultUnit;
        }


        /// <summary>
        /// Converts MeasureUnit-enum to string.
        /// </summary>
        public string UnitToString(MeasureUnit unit)
        {
            return Enum.GetName(typeof(MeasureUnit), unit);
        }
    }


    /// <summary>
    /// Base class for plugin-specific options for scanners that use timed-value.
    /// </summary>
    public class ResponseTimeOptions : ScannerOptions
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public ResponseTimeOptions(IOptionsLoader loader)
            : base(loader)
        {
            AllowWarning = loader.GetBoolDef("Warning", false);
            // The default 2000 must stay equal to the value Save skips writing.
            WarningResponseTimeMs = loader.GetIntDef("WarningResponseTime", 2000);
        }


        /// <summary>
        /// Saves all options.
        /// </summary>
        public override void Save(IOptionsWriter writer)
        {
            // Base options are written first. Each override adds only its own keys.
            base.Save(writer);

            // to reduce size of account file ( save nulls )
            if (AllowWarning)
                writer.SetBool("Warning", AllowWarning);

            if (WarningResponseTimeMs != 2000)
                writer.SetInt("WarningResponseTime", WarningResponseTimeMs);
        }


        /// <summary>
        /// Warning mode.
        /// </summary>
        public bool AllowWarning { get; set; }


        /// <summary>
        /// Response time to switch to the warning state.
        /// </summary>
        public int WarningResponseTimeMs { get; set; }


        /// <summary>
        /// Returns default <see cref="MeasureUnit"/>.
        /// </summary>
        public override MeasureUnit DefaultUnit
        {
            get { return MeasureUnit.MSec; }
        }
    }


    /// <summary>
    /// 'Standard' editor for plugin-specific options.
    /// </summary>
    public class GeneralPluginEditor : UserControl, IPluginEditor
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Text-label for edTimeout-control.
        /// </summary>
        public System.Windows.Forms.Label lbTimeout;
        /// <summary>
        /// Editor control for timeout value.
        /// </summary>
        public System.Windows.Forms.NumericUpDown edTimeout;
        /// <summary>
        /// Text-label for edCheckCount-control.
        /// </summary>
        public System.Windows.Forms.Label lbCheckCount;
        /// <summary>
        /// Editor control for 'Check Count'.
        /// </summary>
        public System.Windows.Forms.NumericUpDown edCheckCount;
        /// <summary>
        /// Text-label for edCheckDelay-control.
        /// </summary>
        public System.Windows.Forms.Label lbCheckDelay;
        /// <summary>
        /// Editor control for 'Check Delay'.
        /// </summary>
        public System.Windows.Forms.NumericUpDown edCheckDelay;
        
        protected override void Dispose(bool disposing)
        {
            // components is never assigned in this class, so only the base disposal does any work
            // here.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbTimeout = new System.Windows.Forms.Label();
            this.edTimeout = new System.Windows.Forms.NumericUpDown();
            this.lbCheckCount = new System.Windows.Forms.Label();
            this.edCheckCount = new System.Windows.Forms.NumericUpDown();
            this.lbCheckDelay = new System.Windows.Forms.Label();
            this.edCheckDelay = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.edTimeout)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edCheckCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edCheckDelay)).BeginInit();
            this.SuspendLayout();
            // 
            // lbTimeout
            // 
            this.lbTimeout.AutoSize = true;
            this.lbTimeout.Location = new System.Drawing.Point(3, 6);
            this.lbTimeout.Name = "lbTimeout";
            this.lbTimeout.Size = new System.Drawing.Size(74, 13);
            this.lbTimeout.TabIndex = 0;
            this.lbTimeout.Text = "Timeout (sec):";
            // 
            // edTimeout
            // 
            this.edTimeout.Location = new System.Drawing.Point(118, 3);
            this.edTimeout.Name = "edTimeout";
            this.edTimeout.Size = new System.Drawing.Size(110, 20);
            this.edTimeout.TabIndex = 1;
            // 
            // lbCheckCount
            // 
            this.lbCheckCount.AutoSize = true;
            this.lbCheckCount.Location = new System.Drawing.Point(3, 29);
            this.lbCheckCount.Name = "lbCheckCount";
            this.lbCheckCount.Size = new System.Drawing.Size(281, 13);
            this.lbCheckCount.TabIndex = 2;
            this.lbCheckCount.Text = "Number of check runs before state is changed to inactive:";
            // 
            // edCheckCount
            // 
            this.edCheckCount.Location = new System.Drawing.Point(118, 45);
            this.edCheckCount.Name = "edCheckCount";
            this.edCheckCount.Size = new System.Drawing.Size(110, 20);
            this.edCheckCount.TabIndex = 3;
            // 
            // lbCheckDelay
            // 
            this.lbCheckDelay.AutoSize = true;
            this.lbCheckDelay.Location = new System.Drawing.Point(3, 70);
            this.lbCheckDelay.Name = "lbCheckDelay";
            this.lbCheckDelay.Size = new System.Drawing.Size(141, 13);
            this.lbCheckDelay.TabIndex = 4;
            this.lbCheckDelay.Text = "Delay between checks (ms):";
            // 
            // edCheckDelay
            // 
            this.edCheckDelay.Location = new System.Drawing.Point(118, 86);
            this.edCheckDelay.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.edCheckDelay.Name = "edCheckDelay";
            this.edCheckDelay.Size = new System.Drawing.Size(110, 20);
            this.edCheckDelay.TabIndex = 5;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.edCheckDelay);
            this.Controls.Add(this.lbCheckDelay);
            this.Controls.Add(this.edCheckCount);
            this.Controls.Add(this.lbCheckCount);
            this.Controls.Add(this.edTimeout);
            this.Controls.Add(this.lbTimeout);
            this.Name = "GeneralPluginEditor";
            this.Size = new System.Drawing.Size(441, 110);
            ((System.ComponentModel.ISupportInitialize)(this.edTimeout)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edCheckCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edCheckDelay)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion


        /// <summary>
        /// Constructor.
        /// </summary>
        public GeneralPluginEditor()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Initializes editor.
        /// </summary>
        public void Init(ScannerOptions options)
        {
            // Value must lie within the control's range (by default 0..100 for timeout and count,
            // 0..100000 for delay), or the assignment throws ArgumentOutOfRangeException.
            edTimeout.Value = options.TimeoutSec;
            // Minimum is set after Value, so a stored timeout of 0 is raised to 1 instead of
            // throwing.
            edTimeout.Minimum = 1;

            edCheckCount.Value = options.CheckCount;
            edCheckDelay.Value = options.CheckDelayMs;

            if (options.IsWizard)
            {
                lbCheckCount.Visible = false;
                edCheckCount.Visible = false;

                lbCheckDelay.Visible = false;
                edCheckDelay.Visible = false;

                // Keeps equal margins around the only visible row: with Top 3 and Bottom 23, the
                // height becomes 26.
                this.Height = edTimeout.Bottom + edTimeout.Top;
            }
        }


        /// <summary>
        /// Applies changes.
        /// </summary>
        public void Apply(ScannerOptions options)
        {
            // NumericUpDown values are whole numbers here, so the casts lose nothing.
            options.TimeoutSec = (int) edTimeout.Value;
            options.CheckCount = (int) edCheckCount.Value;
            options.CheckDelayMs = (int) edCheckDelay.Value;
        }
    }


    /// <summary>
    /// Base class for all plugins.
    /// Client-app works exclusively with this class.
    /// </summary>
    public abstract class Plugin
    {
        /// <summary>
        /// Volatile so a translation assigned on one thread is seen by others without locking.
        /// </summary>
        private volatile Translation translation;


        /// <summary>
        /// Name of plugin.
        /// Using the name, plugin can be found in "..\Data\Plugins\PluginName\" directory.
        /// </summary>
        public abstract string Name { get; }


        /// <summary>
        /// This property return translation from plugin's Translation.txt file.
        /// </summary>
        public Translation Translation
        {
            get { return translation; }
            set { translation = value; }
        }


        /// <summary>
        /// Returns plugin description. 
        /// Description is specified in plugin's Translation.txt file.
        /// </summary>
        public string Description
        {
            get
            { 
                string value;
                // Translation must be assigned before Description or Comment is read. A missing
                // "Description" key falls back to the plugin name.
                return translation.TryGetValue("Description", out value) 
                    ? value 
                    : Name;
            }
        }

        
        /// <summary>
        /// Returns plugin comment. 
        /// Comments are specified in plugin's Translation.txt file.
        /// </summary>
        public string Comment
        {
            get
            {
                string value;
                return translation.TryGetValue("Comment", out value) 
                    ? value : "";
            }
        }


        /// <summary>
        /// Loads plugin-specific options.
        /// </summary>
        public abstract ScannerOptions LoadOptions(IOptionsLoader loader);


        /// <summary>
        /// Returns view of options editor.
        ///
        /// It can be one or more editors that will be placed on one tab.
        /// For example GeneralPluginEditor and NntpPluginEditor.
        /// </summary>
        public abstract IEnumerable<IPluginEditor> GetEditors();


        /// <summary>
        /// Creates new scanner-instance (resource specific session).
        /// </summary>
        /// <param name="address">IP-address or hostname of target host, resource path, etc.</param>
        /// <param name="account">User login and password.</param>
        /// <param name="options">Plugin options.</param>
        /// <param name="callback">Method to return when scanning is completed.</param>
        /// <param name="userObject">Any object associated with scanning.</param>
        /// <returns>Created scanner-instance. Instance is already in scanning mode.</returns>
        public abstract Scanner CreateScanner(string address, Account account, ScannerOptions options,
            ScanCompletedCallback callback, object userObject);


        /// <summary>
        /// Returns plugin name.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }

    
    /// <summary>
    /// Represents user account.
    /// </summary>
    public class Account
    {
        /// <summary>
        /// Account name.
        /// </summary>
        public readonly string Name;


        /// <summary>
        /// User's login.
        /// </summary>
        public readonly string User;


        /// <summary>
        /// User's password.
        /// </summary>
        public readonly SecureString Password;


        /// <summary>
        /// User account. If password is not empty then it becomes to read-only.
        /// </summary>
        public Account(string name, string user, SecureString password = null)
        {
            Name = name;
            User = user;
            Password = password;

            // MakeReadOnly applies to the caller's SecureString itself, so the caller can no
            // longer modify it either.
            if (password != null)
                password.MakeReadOnly();
        }


        /// <summary>
        /// Empty account.
        /// </summary>
        public static readonly Account Empty = new Account("", "", null);
    }


    /// <summary>
    /// Scanner that uses plugin-specific port.
    /// </summary>
    public abstract class SocketScanner : DnsScanner
    {
        private readonly int port;


        /// <summary>
        /// Constructor.
        /// </summary>
        public SocketScanner(string address, SocketOptions options, ScanCompletedCallback callback, object userObject)
            : base(address, options, callback, userObject)
        {
            port = GetPort(address);
        }


        /// <summary>
        /// Plugin-specific options.
        /// </summary>
        public new SocketOptions Options
        {
            // The constructor only accepts SocketOptions, so this cast holds for every instance.
            get { return (SocketOptions) base.Options; }
        }


        /// <summary>
        /// Port for scanning.
        /// </summary>
        public int Port
        {
            get { return port; }
        }


        private int GetPort(string address)
        {
            int portSeparatorIx = address.LastIndexOf(':');
            // With no colon, or a trailing colon as in "host:", the configured port is used.
            if (portSeparatorIx < 0 || portSeparatorIx == address.Length - 1)
                return Options.Port;

            // The port text ends at the first '/' after the colon, so "host:8080/x" yields "8080".
            int ix = address.IndexOf('/', portSeparatorIx + 1);
            
            string portString;
            if (ix > 0)
                portString = address.Substring(portSeparatorIx + 1, ix - portSeparatorIx - 1).Trim();
            else
                portString = address.Substring(portSeparatorIx + 1).Trim();

            int port;
            // Text that does not parse as an int falls back to the configured port. The parsed
            // number is not range-checked here.
            return int.TryParse(portString, out port)
                ? port
                : Options.Port;
        }
    }


    /// <summary>
    /// Plugin options for socket scanners.
    /// </summary>
    public class SocketOptions : ResponseTimeOptions
    {
        /// <summary>
        /// Constructor.
        /// </summary>
        public SocketOptions(IOptionsLoader loader)
            : base(loader)
        {
            // Port is always written by Save, so this default applies only to settings that were
            // never saved.
            Port = loader.GetIntDef("Port", 139);
        }


        /// <summary>
        /// Saves all options.
        /// </summary>
        public override void Save(IOptionsWriter writer)
        {
            base.Save(writer);
            writer.SetInt("Port", Port);
        }


        /// <summary>
        /// Port for scanning.
        /// Can be overridden by plugin-specific value within address (like plugin_name(192.168.1.2:8080)).
        /// </summary>
        public int Port { get; set; }
    }


    /// <summary>
    /// Represents the result of scanning.
    /// </summary>
    public class ScanResult
    {
        private readonly ResultState state;
        private readonly long valueOrCode;
        private readonly string details;


        private ScanResult(ResultState state, long valueOrCode, string details)
        {
            this.state = state;
            this.valueOrCode = valueOrCode;
            this.details = details;
        }


        /// <summary>
        /// State of result.
        /// </summary>
        public ResultState State
        {
            get { return state; }
        }


        /// <summary>
        /// Specific (specified by plugin) value (like timestamp of some event, IP or something other).
        /// </summary>
        public long Value
        {
            // Value and ErrorCode share one field. Value reads 0 for Inactive results, and
            // ErrorCode reads 0 for all other states.
            get { return state == ResultState.Inactive ? 0 : valueOrCode; }
        }


        /// <summary>
        /// Error code of forbidden action.
        /// </summary>
        public int ErrorCode
        {
            // Error codes are stored as long and cast back to int. Only the Error factories create
            // Inactive results, and they pass int codes.
            get { return state != ResultState.Inactive ? 0 : (int) valueOrCode; }
        }


        /// <summary>
        /// Text information.
        /// </summary>
        public string Details
        {
            get { return details; }
        }


        /// <summary>
        /// Successful result of scanning.
        /// </summary>
        public static ScanResult Succeeded(long value, string details)
        {
            return new ScanResult(ResultState.Active, value, details);
        }


        /// <summary>
        /// Successful result of scanning, but with warning.
        /// There are some problems on connection or something else.
        /// </summary>
        public static ScanResult Warning(long value, string details)
        {
            return new ScanResult(ResultState.Warning, value, details);
        }


        /// <summary>
        /// Result of scanning with error.
        /// </summary>
        public static ScanResult Error(int errorCode, string details)
        {
            return new ScanResult(ResultState.Inactive, errorCode, details);
        }


        /// <summary>
        /// Result of scanning with error, described by the exception and its inner exceptions.
        /// </summary>
        public static ScanResult Error(int errorCode, Exception ex)
        {
            var sb = new StringBuilder();

            // Walks the exception and its inner exceptions from outermost to innermost. For
            // example, a two-level chain gives "outer\n Cause: inner".
            for (Exception innerEx = ex; innerEx != null; innerEx = innerEx.InnerException)
            {
                if (sb.Length > 0)
                    sb.Append("\n Cause: ");
                sb.Append(innerEx.Message);
            }

            return new ScanResult(ResultState.Inactive, errorCode, sb.ToString());
        }


        /// <summary>
        /// Empty value. 
        /// When plugin leaves OnCompleted without analysis result and without errors. 
        /// </summary>
        public static ScanResult Unknown = new ScanResult(ResultState.Unknown, 0, "");
    }


    /// <summary>
    /// Loader/Container of plugin-specific options.
    /// </summary>
    public interface IOptionsLoader
    {
        /// <summary>
        /// Read value from loader.
        /// </summary>
        /// <param name="name">Option's name.</param>
        /// <param name="def">Default value.</param>
        /// <returns>Option's value from loader or <paramref name="def"/> value if option's name is not defined.</returns>
        int GetIntDef(string name, int def);


        /// <summary>
        /// Read value from loader.
        /// </summary>
        /// <param name="name">Option's name.</param>
        /// <param name="def">Default value.</param>
        /// <returns>Option's value from loader or <paramref name="def"/> value if option's name is not defined.</returns>
        long GetLongDef(string name, long def);


        /// <summary>
        /// Read value from loader.
        /// </summary>
        /// <param name="name">Option's name.</param>
        /// <param name="def">Default value.</param>
        /// <returns>Option's value from loader or <paramref name="def"/> value if option's name is not defined.</returns>
        bool GetBoolDef(string name, bool def);


        /// <summary>
        /// Read value from loader.
        /// </summary>
        /// <param name="name">Option's name.</param>
        /// <param name="def">Default value.</param>
        /// <returns>Option's value from loader or <paramref name="def"/> value if option's name is not defined.</returns>
        string GetStringDef(string name, string def);


        /// <summary>
        /// Read password value from loader (like GetStringDef, but extended by security policy).
        /// </summary>
        /// <param name="name">Option's name.</param>
        /// <returns>Option's value from loader or "" if option's name is not defined.</returns>
        string GetPassword(string name);
    }


    /// <summary>
    /// Writer of plugin-specific options.
    /// </summary>
    public interface IOptionsWriter
    {
        /// <summary>
        /// Write value to writer.
        /// </summary>
        /// <param name="name">Option's name.</param>
        /// <param name="value">Option's value.</param>
        void SetInt(string name, int value);


        /// <summary>
        /// Write value to writer.
        /// </summary>
        /// <param name="name">Option's name.</param>
        /// <param name="value">Option's value.</param>
        void SetLong(string name, long value);


        /// <summary>
        /// Write value to writer.
        /// </summary>
        /// <param name="name">Option's name.</param>
        /// <param name="value">Option's value.</param>
        void SetBool(string name, bool value);


        /// <summary>
        /// Write value to writer.
        /// </summary>
        /// <param name="name">Option's name.</param>
        /// <param name="value">Option's value.</param>
        void SetString(string name, string value);


        /// <summary>
        /// Write value to writer (like SetString, but extended by security policy).
        /// </summary>
        /// <param name="name">Option's name.</param>
        /// <param name="value">Option's value.</param>
        void SetPassword(string name, string value);
    }


    /// <summary>
    /// Editor of plugin-specific options.
    /// </summary>
    public interface IPluginEditor
    {
        /// <summary>
        /// Initializes editor.
        /// </summary>
        void Init(ScannerOptions options);


        /// <summary>
        /// Applies changes.
        /// </summary>
        void Apply(ScannerOptions options);
    }


    /// <summary>
    /// Measure units of scanner value.
    /// </summary>
    public enum MeasureUnit
    {
        /// <summary>
        /// -
        /// </summary>
        None = 0,
        /// <summary>
        /// pcs.
        /// </summary>
        Pieces,
        /// <summary>
        /// b.
        /// </summary>
        Bits,
        /// <summary>
        /// Kb.
        /// </summary>
        KBits,
        /// <summary>
        /// Mb.
        /// </summary>
        MBits,
        /// <summary>
        /// Gb.
        /// </summary>
        GBits,
        /// <summary>
        /// B. 
        /// </summary>
        Bytes,
        /// <summary>
        /// KB.
        /// </summary>
        KBytes,
        /// <summary>
        /// MB.
        /// </summary>
        MBytes,
        /// <summary>
        /// GB.
        /// </summary>
        GBytes,
        /// <summary>
        /// b/s.
        /// </summary>
        BitsPerSec,
        /// <summary>
        /// Kb/s.
        /// </summary>
        KBitsPerSec,
        /// <summary>
        /// Mb/s.
        /// </summary>
        MBitsPerSec,
        /// <summary>
        /// Gb/s.
        /// </summary>
        GBitsPerSec,
        /// <summary>
        /// B/s.
        /// </summary>
        BytesPerSec,
        /// <summary>
        /// KB/s.
        /// </summary>
        KBytesPerSec,
        /// <summary>
        /// MB/s.
        /// </summary>
        MBytesPerSec,
        /// <summary>
        /// GB/s.
        /// </summary>
        GBytesPerSec,
        /// <summary>
        /// Hz.
        /// </summary>
        Hz,
        /// <summary>
        /// KHz.
        /// </summary>
        KHz,
        /// <summary>
        /// MHz.
        /// </summary>
        MHz,
        /// <summary>
        /// GHz.
        /// </summary>
        GHz,
        /// <summary>
        /// °C.
        /// </summary>
        Celsius,
        /// <summary>
        /// °F.
        /// </summary>
        Fahrenheit,
        /// <summary>
        /// nm.
        /// </summary>
        Nm,
        /// <summary>
        /// μm.
        /// </summary>
        Mkm,
        /// <summary>
        /// mm.
        /// </summary>
        Mm,
        /// <summary>
        /// sm.
        /// </summary>
        Sm,
        /// <summary>
        /// dm.
        /// </summary>
        Dm,
        /// <summary>
        /// m.
        /// </summary>
        M,
        /// <summary>
        /// km.
        /// </summary>
        Km,
        /// <summary>
        /// ns.
        /// </summary>
        NSec,
        /// <summary>
        /// 10ns.
        /// </summary>
        TenNSec,
        /// <summary>
        /// 100ns.
        /// </summary>
        HundredNSec,
        /// <summary>
        /// μs.
        /// </summary>
        MkSec,
        /// <summary>
        /// 10μs.
        /// </summary>
        TenMkSec,
        /// <summary>
        /// 100μs.
        /// </summary>
        HundredMkSec,
        /// <summary>
        /// ms.
        /// </summary>
        MSec,
        /// <summary>
        /// 10ms.
        /// </summary>
        TenMSec,
        /// <summary>
        /// 100ms.
        /// </summary>
        HundredMSec,
        /// <summary>
        /// sec.
        /// </summary>
        Sec,
        /// <summary>
        /// min.
        /// </summary>
        Min,
        /// <summary>
        /// hr.
        /// </summary>
        Hours,
        /// <summary>
        /// d.
        /// </summary>
        Days,
    }


    /// <summary>
    /// Resource states.
    /// </summary>
    public enum ResultState
    {
        /// <summary>
        /// Unknown state.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// Resource is not accessible.
        /// </summary>
        Inactive = 0,

        /// <summary>
        /// Resource is accessible.
        /// </summary>
        Active = 1,

        /// <summary>
        /// Resource is accessible with some problems.
        /// </summary>
        Warning = 2,
    }


    /// <summary>
    /// Delegate responsible for specifying the methods which will be called when component's scanning is completed.
    /// </summary>
    public delegate void ScanCompletedCallback(Scanner scanner, ScanResult result, object userObject);
}
