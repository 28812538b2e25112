/*
 * Sends a series of ICMP echo requests to a host and reduces them to one scan result. After
 * address resolution, a thread-pool work item pings the first address repeatedly with one Ping
 * object and stores one result per attempt. The results are then averaged over successful replies
 * and reported as success or warning, or as the first failure. Exceptions are mapped to codes by
 * searching the inner-exception chain for a socket error.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using Sysavik.NetViewer.Plugins.API;
using System.Threading;

namespace Sysavik.NetViewer.Plugins.ICMP
{
    public class MultiPingScanner : DnsScanner
    {
        public MultiPingScanner(string address, MultiPingOptions options, ScanCompletedCallback callback, object userObject)
            : base(address, options, callback, userObject)
        {
        }

        protected override void OnAddressResolved(IPAddress[] ipAddresses)
        {
            try
            {
                // Only the first resolved address is pinged, and the blocking sends and sleeps run
                // on a pool thread. An empty array throws here and is reported through
                // OnException.
                ThreadPool.QueueUserWorkItem(new WaitCallback(BeginPing), ipAddresses[0]);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }
        }

        /// <summary>
        /// This fixed payload is shared by every request; the reply's echoed buffer length is what
        /// the message reports as bytes.
        /// </summary>
        private static readonly byte[] Buffer = Encoding.UTF8.GetBytes("ICMP echo by Sysavik Net Viewer");

        private void BeginPing(object obj)
        {
            Ping ping = null;
            try
            {
                IPAddress dstAddress = (IPAddress)obj;

                MultiPingOptions pingOptions = (MultiPingOptions)this.Options;

                // The count is clamped to 1..10 and the delay to 0..30000 ms, so RequestCount 0
                // sends one ping and 25 sends ten.
                int count = pingOptions.RequestCount;
                count = Math.Max(1, count);
                count = Math.Min(10, count);

                int delay = pingOptions.RequestDelayMs;
                delay = Math.Max(0, delay);
                delay = Math.Min(30 * 1000, delay);


                ping = new Ping();
                ScanResult[] results = new ScanResult[count];
                for (int i = 0; i < count; i++)
                {
                    PingReply reply;
                    try
                    {
                        // The options give the timeout in seconds, so it is converted to
                        // milliseconds for Ping.Send.
                        reply = ping.Send(dstAddress, this.Options.TimeoutSec * 1000, Buffer);

                        if (reply != null)
                        {
                            if (reply.Status == IPStatus.Success)
                            {
                                long timeMs = reply.RoundtripTime;
                                string message = string.Format("Reply from {0}: bytes={1}, time={2}, TTL={3}", reply.Address,
                                    reply.Buffer != null ? reply.Buffer.Length : 0,
                                    timeMs,
                                    reply.Options != null ? reply.Options.Ttl : 0);
                                results[i] = ScanResult.Succeeded(timeMs, message);
                            }
                            else
                            {
                                int errorCode = Scanner.GetIPStatusErrorCode(reply.Status);
                                string message = string.Format("Reply from {0}: {1}", reply.Address, reply.Status);
                                results[i] = ScanResult.Error(errorCode, message);
                            }
                        }
                        else
                        {
                            results[i] = ScanResult.Error(UnknownError, "");
                        }
                    }
                    catch (Exception ex)
                    {
                        // A failed attempt is stored in its own slot instead of ending the loop,
                        // so the remaining requests still run.
                        int errorCode = GetErrorCode(ex);
                        results[i] = ScanResult.Error(errorCode, ex);
                    }

                    // The pause also follows the last request, so a run lasts at least count times
                    // delay.
                    if (delay > 0)
                    {
                        Thread.Sleep(delay);
                    }
                }

                OnCompleted(results);
            }
            catch (Exception ex)
            {
                OnException(ex);
            }

            // The Ping is disposed whether the loop finished or threw, and any exception from
            // Dispose is swallowed so it does not leave the pool thread.
            if (ping != null)
            {
                try
                {
                    ping.Dispose();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Results whose State is Active add to the success count and the total time. The first
        /// non-Active result is kept, and every non-empty detail becomes one line of the combined
        /// text.
        /// </summary>
        private void OnCompleted(ScanResult[] scanResults)
        {
            int successCount = 0;
            long totalMs = 0;

            ScanResult firstError = null;
            StringBuilder details = new StringBuilder();

            for (int i = 0; i < scanResults.Length; i++)
            {
                ScanResult scanResult = scanResults[i];
                if (scanResult != null)
                {
                    if (scanResult.State == ResultState.Active)
                    {
                        successCount++;
                        totalMs += scanResult.Value;
                    }
                    else
                    {
                        if (firstError == null)
                        {
                            firstError = scanResult;
                        }
                    }

                    if (!string.IsNullOrEmpty(scanResult.Details))
                    {
                        details.AppendLine(scanResult.Details);
                    }
                }
            }

            if (successCount > 0)
            {
                // The average is an integer over successes only: replies of 100 and 201 ms plus a
                // timeout give 150 ms. A warning needs AllowWarning and an average strictly above
                // the threshold.
                long avgMs = totalMs / successCount;
                MultiPingOptions options = (MultiPingOptions)this.Options;
                if (options.AllowWarning && avgMs > options.WarningResponseTimeMs)
                {
                    base.OnWarning(avgMs, details.ToString());
                }
                else
                {
                    base.OnSucceeded(avgMs, details.ToString());
                }
                return;
            }
            else if (firstError != null)
            {
                // With no success, the first failing result is passed on unchanged, so its own
                // code and message are reported.
                base.OnCompleted(firstError);
                return;
            }

            base.OnError(UnknownError, details.ToString());
        }

        private int GetErrorCode(Exception ex)
        {
            // Walks the exception and its inner exceptions for the first SocketException and maps
            // its error; anything else yields UnknownError.
            while (ex != null)
            {
                SocketException socEx = ex as SocketException;
                if (socEx != null)
                {
                    return Scanner.GetSocketErrorCode(socEx.SocketErrorCode);
                }

                ex = ex.InnerException;
            }

            return UnknownError;
        }

        private void OnException(Exception ex)
        {
            int errorCode = GetErrorCode(ex);
            OnError(errorCode, ex);
        }
    }
}
