/*
 * Sends a web request to the address and times it. The callback reports success, or a warning when
 * slower than the warning threshold, or an error code. Tick reports a timeout. All three share
 * request and stopwatch under one lock. A null request marks the scan as finished, so a late
 * callback after Tick reports nothing.
 */
using System;
using System.Net;
using System.Diagnostics;
using Sysavik.NetViewer.Plugins.API;

namespace Sysavik.NetViewer.Plugins.Web
{
    public class UriScanner : DnsScanner
    {
        /// <summary>
        /// Serializes the setup in OnAddressResolved, the response callback and Tick.
        /// </summary>
        private readonly object locker = new object();

        /// <summary>
        /// Non-null only while a request is pending; Close clears it once a result has been
        /// reported.
        /// </summary>
        private volatile WebRequest request = null;
        /// <summary>
        /// Assigned in the same locked block as request, so Tick never sees a request without a
        /// stopwatch.
        /// </summary>
        private volatile Stopwatch stopwatch = null;

        public UriScanner(string address, ResponseTimeOptions options,
            ScanCompletedCallback callback, object userObject) :
            base(address, options, callback, userObject)
        {
        }

        protected override void OnAddressResolved(IPAddress[] ipAddresses)
        {
            int errorCode;

            lock (locker)
            {
                try
                {
                    this.request = WebRequest.Create(Address);
                    // For example, TimeoutSec 5 gives 5000 ms, the same limit Tick compares
                    // against.
                    request.Timeout = Options.TimeoutSec * 1000;
                    
                    this.stopwatch = new Stopwatch();
                    // Passing the request as state lets the callback end it even after the field
                    // has been cleared.
                    this.request.BeginGetResponse(GetResponseCallback, this.request);
                    // Timing excludes request creation. The lock is still held, so neither Tick
                    // nor the callback can read the stopwatch before it starts.
                    this.stopwatch.Start();
                }
                catch (WebException ex)
                {
                    // The status, such as NameResolutionFailure or ConnectFailure, is mapped to
                    // the scanner's error code.
                    errorCode = GetWebExceptionStatusErrorCode(ex.Status);
                    OnError(errorCode, ex);
                    // Clearing the request here keeps Tick from also reporting a timeout for this
                    // failed start.
                    Close();
                }
                catch (NotSupportedException ex)
                {
                    // WebRequest.Create throws this when no handler is registered for the URI
                    // scheme.
                    OnError(UnknownUriSchemeError, ex);
                    Close();
                }
                catch (System.Security.SecurityException ex)
                {
                    OnError(AccessDeniedError, ex);
                    Close();
                }
                catch (UriFormatException ex)
                {
                    // WebRequest.Create throws this when the address is not a valid URI.
                    OnError(InvalidUriError, ex);
                    Close();
                }
                catch (Exception ex)
                {
                    OnError(UnknownError, ex);
                    Close();
                }
            }
        }

        private void GetResponseCallback(IAsyncResult ar)
        {
            lock (locker)
            {
                // Null means Tick already reported a timeout and aborted the request, so a late
                // reply must not report twice; it is only ended and its response closed.
                if (this.request == null)
                {
                    try { ((WebRequest)ar.AsyncState).EndGetResponse(ar).Close(); }
                    catch (WebException ex) { if (ex.Response != null) ex.Response.Close(); }
                    return;
                }

                try
                {
                    // Stopped before ending the request, so the time covers only the wait for the
                    // reply.
                    this.stopwatch.Stop();
                    var milliseconds = this.stopwatch.ElapsedMilliseconds;

                    // Only the timing matters, so the body is never read. An error status makes
                    // EndGetResponse throw a WebException instead.
                    this.request.EndGetResponse(ar).Close();
                    var message = string.Format("Connection established in {0} ms", milliseconds);

                    var options = (ResponseTimeOptions)Options;
                    // With AllowWarning true and a 500 ms threshold, 750 ms is a warning, while
                    // exactly 500 ms succeeds because the test is strict.
                    if (options.AllowWarning && milliseconds > options.WarningResponseTimeMs)
                        OnWarning(milliseconds, message);
                    else
                        OnSucceeded(milliseconds, message);
                }
                catch (WebException ex)
                {
                    // An error status such as 404 comes with a response; closing it releases the
                    // connection.
                    if (ex.Response != null)
                        ex.Response.Close();
                    var errorCode = GetWebExceptionStatusErrorCode(ex.Status);
                    OnError(errorCode, ex);
                }
                catch (NotSupportedException ex)
                {
                    OnError(UnknownUriSchemeError, ex);
                }
                catch (System.Security.SecurityException ex)
                {
                    OnError(AccessDeniedError, ex);
                }
                catch (UriFormatException ex)
                {
                    OnError(InvalidUriError, ex);
                }
                catch (Exception ex)
                {
                    OnError(UnknownError, ex);
                }

                // Runs after every outcome, so Tick stops checking this request.
                Close();
            }
        }

        private void Close()
        {
            lock (locker)
            {
                this.request = null;
            }
        }

        /// <summary>
        /// Enforces the timeout itself, comparing elapsed time with the same TimeoutSec limit, and
        /// reports TimeoutError. The request is aborted after Close, so its callback only ends it.
        /// </summary>
        public override void Tick()
        {
            lock (locker)
            {
                // With TimeoutSec 10, elapsed time of 10001 ms times out, while 10000 ms does not.
                if (this.request != null &&
                    this.stopwatch.ElapsedMilliseconds > Options.TimeoutSec * 1000)
                {
                    // Kept in a local because Close clears the field and Abort still needs this
                    // request.
                    var timedOut = this.request;
                    OnError(TimeoutError, "");
                    Close();
                    timedOut.Abort();
                }
            }
        }
    }
}
