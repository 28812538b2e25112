/*
 * Scans one address by running the configured program. Host names are resolved through the DNS
 * base only when the arguments need %IP% or %HOST%, and the program then runs on a thread pool
 * worker. After macro and environment substitution the worker waits up to the timeout. The result
 * is reported as an error if the exit code falls in the inactive range, as a warning if the value
 * falls in the warning range, or else as a success.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

using Sysavik.NetViewer.Plugins.API;

namespace Sysavik.NetViewer.Plugins.Ext
{
  public class ExternalScanner : DnsScanner
  {
    public const string MACROS_ADDRESS = "%ADDRESS%";
    public const string MACROS_IP = "%IP%";
    public const string MACROS_HOST = "%HOST%";

    /// <summary>
    /// These error codes are passed to OnError to tell failure kinds apart.
    /// </summary>
    private const Int32 ErroneousExitCodeError = 50001;
    private const Int32 TextPrefixNotFoundError = 50002;
    private const Int32 ValueNotFoundError = 50003;
    private const Int32 UnableToExecuteError = 50004;

    public ExternalScanner(string address, ExternalOptions options, ScanCompletedCallback callback, 
      object userObject)
      : base(address, options, callback, userObject) 
    { }

    /// <summary>
    /// The base BeginScan resolves the address and then calls OnAddressResolved. Without those
    /// macros no resolution is done, and the worker receives a null state.
    /// </summary>
    public override void BeginScan()
    {
      ExternalOptions o = (ExternalOptions)Options;
      if (o.Arguments.Contains(MACROS_IP) || o.Arguments.Contains(MACROS_HOST)) {
        base.BeginScan();
      }
      else {
        QueueProcess(null);
      }
    }

    protected override void OnAddressResolved(IPAddress[] ipAddresses)
    {
      // Only the first resolved address is passed to the worker.
      QueueProcess(ipAddresses[0]);
    }

    private void QueueProcess(IPAddress ipAddress)
    {
      try {
        ThreadPool.QueueUserWorkItem(ExecuteProcess, ipAddress);
      }
      catch (Exception e) {
        OnError(UnknownError, e);
      }
    }

    private void ExecuteProcess(Object state)
    {
      try {
        ExternalOptions o = (ExternalOptions)Options;
        string fileName = ExternalPluginUtils.ExpandEnvironmentVariables(o.File);
        string arguments = o.Arguments;

        // %IP% is replaced first, then %ADDRESS% and %HOST%, and environment variables last. With
        // Host "srv1", "-n 1 %HOST%" becomes "-n 1 srv1".
        if (arguments.Contains(MACROS_IP)) {
          IPAddress ipAddress = (IPAddress)state;
          arguments = arguments.Replace(MACROS_IP, ipAddress.ToString());
        }
        if (arguments.Contains(MACROS_ADDRESS)) {
          arguments = arguments.Replace(MACROS_ADDRESS, Address);
        }
        if (arguments.Contains(MACROS_HOST)) {
          arguments = arguments.Replace(MACROS_HOST, Host);
        }
        arguments = ExternalPluginUtils.ExpandEnvironmentVariables(arguments);

        using (Process process = new Process())
        {
          process.StartInfo.FileName = fileName;
          process.StartInfo.Arguments = arguments;
          process.StartInfo.ErrorDialog = false;
          process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
          process.StartInfo.CreateNoWindow = true;
          process.StartInfo.UseShellExecute = false;
          // Output is redirected only when a value is extracted. An encoding name unknown to
          // Encoding.GetEncoding throws, and the catch below reports it as UnableToExecuteError.
          if (o.ExtractValue) {
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.StandardOutputEncoding = Encoding.GetEncoding(o.Encoding);
          }

          // Timing starts before Process.Start, so the run time includes launching the program.
          Stopwatch stopwatch = new Stopwatch();
          stopwatch.Start();
          process.Start();
          // Standard output is read while the program runs, so a full pipe cannot block it.
          Task<string> output = o.ExtractValue ? process.StandardOutput.ReadToEndAsync() : null;
          // TimeoutSec is in seconds, and WaitForExit takes milliseconds. A failure to kill the
          // program is ignored, and the timeout is still reported.
          bool exit = process.WaitForExit(o.TimeoutSec * 1000);
          if (!exit)
          {
            try { process.Kill(); }
            catch {}

            OnError(TimeoutError, "");
            return;
          }
          
          stopwatch.Stop();
          Int64 runTime = stopwatch.ElapsedMilliseconds;
          int exitCode = process.ExitCode;
          Int64 value;
          string message = String.Format("Command completed in {0} ms, exit code: {1}", runTime, exitCode);
          if (o.ExtractValue)
          {
            message = output.Result.Trim();
            int start = 0;
            // The value is the first run of digits after the prefix. From "Load: 42%" with prefix
            // "Load:" it is 42. A minus sign is not collected, so "-5" gives 5. No digits leaves
            // "", which makes Convert.ToInt64 throw, and that is reported as ValueNotFoundError.
            if (!String.IsNullOrEmpty(o.ValuePrefix))
            {
              start = message.IndexOf(o.ValuePrefix);
              if (start < 0) {
                OnError(TextPrefixNotFoundError, message);
                return;
              }
              start += o.ValuePrefix.Length;
            }

            string sValue = "";
            for (int i = start; i < message.Length; ++i) {
              char c = message[i];
              if ((c >= '0') && (c <= '9')) {
                sValue += c;
              }
              else if (sValue != "") {
                break;
              }
            }
            try { value = Convert.ToInt64(sValue); }
            catch {
              OnError(ValueNotFoundError, message);
              return;
            }
          }
          else {
            // Without extraction the run time in milliseconds is the value, so the warning range
            // then applies to run time.
            value = runTime;
          }

          // The inactive exit code check is made before the warning check, so a run in the
          // inactive range is never reported as a warning.
          if (o.InactiveByExitCode && Between(exitCode,
            o.InactiveMinExitCode, o.InactiveMaxExitCode))
          { 
            OnError(ErroneousExitCodeError, message); 
          } 
          else if (o.WarningByValue && Between(value, o.WarningMinValue, o.WarningMaxValue)) {
            OnWarning(value, message);
          }
          else {
            OnSucceeded(value, message);
          }
        }
      }
      catch (Exception e) {
        // Any other failure, such as a missing program file, is reported as UnableToExecuteError.
        OnError(UnableToExecuteError, e);
      }
    }

  }
}
