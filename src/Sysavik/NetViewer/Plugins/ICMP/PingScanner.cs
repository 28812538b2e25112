/*
 * Sends one ICMP echo and reports the result through the base scanner's success, warning or error
 * calls. The base class resolves the address first. OnAddressResolved then starts an asynchronous
 * ping, and PingCompleted turns the reply status, round-trip time and TTL into a result.
 * OnException derives error codes from any socket error in the exception chain. The completion
 * handler and the send-failure path both end in Close, which disposes the shared Ping.
 */
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using Sysavik.NetViewer.Plugins.API;

namespace Sysavik.NetViewer.Plugins.ICMP
{
	public class PingScanner : DnsScanner
	{
		/// <summary>
		/// Payload sent with every echo; it is static and never written, so all scanners share one
		/// array.
		/// </summary>
		static readonly byte[] Buffer = Encoding.UTF8.GetBytes("ICMP echo by Sysavik Net Viewer");
		/// <summary>
		/// Volatile because the completion handler may run on another thread than the one that
		/// created the Ping.
		/// </summary>
		volatile Ping ping;

		public PingScanner(string address, PingOptions options, ScanCompletedCallback callback, object userObject) : base(address, options, callback, userObject)
		{
		}

		protected override void OnAddressResolved(IPAddress[] ipAddresses)
		{
			try
			{
				ping = new Ping();
				ping.PingCompleted += PingCompleted;
				// The timeout is in milliseconds, so TimeoutSec 5 gives 5000. An empty address
				// array throws here and is reported as UnknownError.
				ping.SendAsync(ipAddresses[0], Options.TimeoutSec * 1000, Buffer, null);
			}
			catch (Exception ex)
			{
				OnException(ex);
				Close();
			}
		}

		private void PingCompleted(object sender, PingCompletedEventArgs e)
		{
			if (e.Cancelled)
			{
				OnError(TimeoutError, "");
			}
			else if (e.Error != null)
			{
				OnException(e.Error);
			}
			else
			{
				var result = e.Reply;
				if (result != null)
				{
					if (result.Status == IPStatus.Success)
					{
						long time = result.RoundtripTime;
						var opts = (PingOptions)Options;
						var descr = string.Format("Reply from {0}: bytes={1}, time={2}, TTL={3}", result.Address, result.Buffer != null ? result.Buffer.Length : 0, time, result.Options != null ? result.Options.Ttl : 0);
						// A warning needs AllowWarning and a time strictly above the threshold: at
						// 2000 ms, 2000 succeeds and 2001 warns.
						if (opts.AllowWarning && (time > opts.WarningResponseTimeMs))
						{
							OnWarning(time, descr);
						}
						else
						{
							OnSucceeded(time, descr);
						}
					}
					else
					{
						var code = GetIPStatusErrorCode(result.Status);
						var descr = string.Format("Reply from {0}: {1}", result.Address, result.Status);
						OnError(code, descr);
					}
				}
				else
				{
					OnError(UnknownError, "");
				}
			}
			Close();
		}

		private void OnException(Exception cause)
		{
			var ex = cause;
			// Inner exceptions are searched so a wrapped SocketException still gives a specific
			// code, while the outer exception is reported.
			while (ex != null)
			{
				var sockex = ex as SocketException;
				if (sockex != null)
				{
					var code = GetSocketErrorCode(sockex.SocketErrorCode);
					OnError(code, cause);
					return;
				}
				ex = ex.InnerException;
			}
			OnError(UnknownError, cause);
		}

		private void Close()
		{
			if (ping != null)
			{
				try
				{
					// Clearing the field makes later Close calls do nothing; dispose errors are
					// ignored.
					ping.Dispose();
					ping = null;
				}
				catch
				{
				}
			}
		}
	}
}
