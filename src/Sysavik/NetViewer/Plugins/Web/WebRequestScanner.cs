/*
 * Checks an address by sending a web request once its name resolves, then reports success, warning
 * or error with the elapsed milliseconds. OnAddressResolved starts the request and stopwatch,
 * GetResponseCallback ends the request and reports the outcome, and Tick, called by the host,
 * reports a timeout if no result has come yet. All three share request and stopwatch under one
 * lock. A null request marks that a result was reported, so the callback and Tick do not both
 * report.
 */
using System;
using Sysavik.NetViewer.Plugins.API;
using System.Net;
using System.Diagnostics;

namespace Sysavik.NetViewer.Plugins.Web
{
    public class WebRequestScanner : DnsScanner
    {
        /// <summary>
        /// Guards request and stopwatch across the starting thread, the response callback and Tick;
        /// Monitor locks are reentrant, so the nested lock in Close does not block.
        /// </summary>
        private readonly object locker = new object();
        volatile WebRequest request;
        volatile Stopwatch stopwatch;

        public WebRequestScanner(string address, ScannerOptions options, ScanCompletedCallback callback, object userObject)
            : base(address, options, callback, userObject)
        {
        }

        protected override void OnAddressResolved(IPAddress[] ipAddresses)
        {
            lock (locker)
            {
                try
                {
                    request = WebRequest.Create(Address);
                    // TimeoutSec is in seconds; a value of 10 gives 10000 ms, the same limit Tick
                    // checks.
                    request.Timeout = Options.TimeoutSec * 1000;

                    stopwatch = new Stopwatch();
                    stopwatch.Start();

                    // Passing the request as state lets the callback end it even after Close has
                    // cleared the field.
                    request.BeginGetResponse(GetResponseCallback, request);
                }
                catch (WebException e)
                {
                    // Failures while creating or starting the request report an error and clear
                    // the request, so Tick never adds a timeout for them.
                    int errorCode = GetWebExceptionStatusErrorCode(e.Status);
                    OnError(errorCode, e);
                    Close();
                }
                catch (NotSupportedException e)
                {
                    OnError(UnknownUriSchemeError, e);
                    Close();
                }
                catch (System.Security.SecurityException e)
                {
                    OnError(AccessDeniedError, e);
                    Close();
                }
                catch (UriFormatException e)
                {
                    OnError(InvalidUriError, e);
                    Close();
                }
                catch (Exception e)
                {
                    OnError(UnknownError, e);
                    Close();
                }
            }
        }
        
        /// <summary>
        /// May run on a pool thread after Tick has already reported a timeout; a null request means
        /// the result was reported, so the request is only ended and its response closed.
        /// </summary>
        private void GetResponseCallback(IAsyncResult ar)
        {
            lock (locker)
            {
                if (request == null)
                {
                    try { ((WebRequest)ar.AsyncState).EndGetResponse(ar).Close(); }
                    catch (WebException e) { if (e.Response != null) e.Response.Close(); }
                    return;
                }

                try
                {
                    // Time is read before EndGetResponse. With warnings on and the default 2000 ms
                    // threshold, a reply at 2500 ms yields a warning; otherwise the result is
                    // success.
                    stopwatch.Stop();
                    long time = stopwatch.ElapsedMilliseconds;

                    WebResponse response = request.EndGetResponse(ar);
                    // Only reachability and timing are checked, so the body is never read and the
                    // response is closed at once.
                    response.Close();

                    string title = string.Format("Connection established in {0} ms", time);

                    // The cast expects the WebRequestOptions built by LoadOptions; any other type
                    // throws InvalidCastException, which is reported as UnknownError.
                    WebRequestOptions options = (WebRequestOptions)Options;

                    if (options.AllowWarning && time > options.WarningResponseTimeMs)
                    {
                        OnWarning(time, title);
                    }
                    else
                    {
                        OnSucceeded(time, title);
                    }
                }
                catch (WebException e)
                {
                    // An error status such as 404 comes with a response; closing it releases the
                    // connection.
                    if (e.Response != null)
                        e.Response.Close();
                    int errorCode = GetWebExceptionStatusErrorCode(e.Status);
                    OnError(errorCode, e);
                }
                catch (NotSupportedException e)
                {
                    OnError(UnknownUriSchemeError, e);
                }
                catch (System.Security.SecurityException e)
                {
                    OnError(AccessDeniedError, e);
                }
                catch (UriFormatException e)
                {
                    OnError(InvalidUriError, e);
                }
                catch (Exception e)
                {
                    OnError(UnknownError, e);
                }

                // Runs after success and after every caught failure, so a later Tick finds no
                // request and reports no second result.
                Close();
            }
        }

        private void Close()
        {
            lock (locker)
            {
                request = null;
            }
        }

        /// <summary>
        /// Timeout check driven by the host, independent of request.Timeout; it fires once, since
        /// Close clears the request. The request is aborted after Close, so its callback only ends it.
        /// </summary>
        public override void Tick()
        {
            lock (locker)
            {
                if (request != null && stopwatch.ElapsedMilliseconds > Options.TimeoutSec * 1000)
                {
                    // Close nulls the field, so the request is kept here for the Abort below.
                    WebRequest timedOut = request;
                    OnError(TimeoutError, "");
                    Close();
                    timedOut.Abort();
                }
            }
        }
    }
}
