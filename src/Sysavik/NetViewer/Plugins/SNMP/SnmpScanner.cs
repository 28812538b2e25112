/*
 * Polls one host over SNMP and turns the reply into a succeeded, warning or error result. Once the
 * base scanner has resolved the address, OnAddressResolved builds a request from the options,
 * sends it over UDP to port 161 and starts a stopwatch. OnSnmpResponse then parses the reply and
 * grades any numeric values against the configured ranges, while Tick cancels the request once the
 * timeout has passed. CreateClient both builds the request and parses the reply, so both sides use
 * the same version and user settings. All three entry points lock syncRoot, and pendingSnmpRequest
 * decides whether the reply or the timeout reports the outcome.
 */
using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;

using Sysavik.NetViewer.Plugins.API;
using Sysavik.NetViewer.Plugins.SNMP;
using Sysavik.NetViewer.Plugins.SNMP.Security;
using Sysavik.NetViewer.Plugins.UDP;

namespace Sysavik.NetViewer.Plugins.SNMP
{
    public class SnmpScanner : DnsScanner
    {
        public SnmpScanner(string address, SnmpOptions options, ScanCompletedCallback callback, object userObject)
            : base(address, options, callback, userObject)
        {
        }
        
        #region Member variables
        
        /// <summary>
        /// Held by OnAddressResolved, OnSnmpResponse and Tick, so the send, the reply and the
        /// timeout check never interleave on the shared fields below.
        /// </summary>
        readonly object syncRoot = new object();
        /// <summary>
        /// Times the round trip; Tick sets it to null on timeout, and a null stopwatch makes the
        /// reply report 0 ms.
        /// </summary>
        volatile Stopwatch stopwatch;
        /// <summary>
        /// Non-null only while a request awaits its reply; whichever of OnSnmpResponse or Tick
        /// clears it first reports the outcome, and the other then does nothing.
        /// </summary>
        volatile UdpPacket pendingSnmpRequest = null;
        /// <summary>
        /// First resolved address, kept both as the send destination and for the report text.
        /// </summary>
        volatile IPAddress remoteAddress = null;
        
        #endregion
        
        /// <summary>
        /// Builds a fresh request carrying every configured OID, with the PDU type taken from
        /// options; version-specific framing comes from CreateClient.
        /// </summary>
        byte[] BuildSnmpPacket()
        {                                                            
            SnmpOptions snmpOptions = (SnmpOptions)this.Options;
            
            SnmpClient client = CreateClient();
            
            foreach (string oid in snmpOptions.OidList)
            {
                client.GetPdu().GetVarBinds().AddOid(oid);
            }
            
            client.GetPdu().SetPduTypeValue(snmpOptions.PduType);
            
            return client.GetPduBytes();
        }
        
        protected override void OnAddressResolved(IPAddress[] ipAddresses)
        {            
            lock(syncRoot)
            {
                byte[] snmpPacket;
                try
                {
                    // A failure while building, including an unsupported version thrown by
                    // CreateClient, is reported as code 50004 and nothing is sent.
                    snmpPacket = BuildSnmpPacket();
                }
                catch (Exception ex)
                {
                    OnError(50004, ex);
                    return;
                }
            
                try
                {
                                                
                    // Only the first address is polled; an empty array throws here and ends in the
                    // UnknownError catch below.
                    remoteAddress = ipAddresses[0];
                
                    // Create transfer instance
                    UdpTransfer transfer = UdpTransferFactory.GetTransfer(0);
                    // Send packet and wait for respond
                
                    pendingSnmpRequest = transfer.Send(
                        snmpPacket,                 // SNMP packet
                        this.remoteAddress,         // Destination address
                        161,                        // Destination port
                        true,                       // Enable waiting for respond
                        OnSnmpResponse);            // Respond callback method
                                
                    // Timing starts only after Send has returned and the pending request is
                    // recorded.
                    stopwatch = new Stopwatch();
                    stopwatch.Start();

                }
                catch (SocketException socketError)
                {
                    // Socket failures get a code derived from the socket error; any other
                    // exception is reported as UnknownError.
                    int code = GetSocketErrorCode(socketError.SocketErrorCode);
                    OnError(code, socketError);
                }
                catch (Exception exception)
                {
                    OnError(UnknownError, exception);
                }
            }
        }
        
        SnmpClient CreateClient()
        {            
            SnmpOptions options = (SnmpOptions)this.Options;
            
            // Each call returns a new client, so no state is carried over between building the
            // request and parsing the reply.
            switch (options.Version)
            {
                #region case SnmpVersion.SNMPv1:
                
                case SnmpVersion.SNMPv1:

                    return new SnmpV1Client(options.Community);

                #endregion
                
                #region case SnmpVersion.SNMPv2:
                
                case SnmpVersion.SNMPv2:
                    
                    return new SnmpV2cClient(options.Community);
                    
                #endregion

                #region case SnmpVersion.SNMPv3
                
                case SnmpVersion.SNMPv3:
                    
                    SnmpV3Client client = new SnmpV3Client();
                    
                    // Privacy is applied only together with authentication; a privacy protocol
                    // chosen without authentication is ignored.
                    if (options.Authentication != AuthenticationMethod.None)
                    {
                        if (options.Privacy != PrivacyProtocol.None)
                        {
                            // The user name and both passwords are passed as UTF-8 bytes.
                            client.AddAuthPrivUser(
                                Encoding.UTF8.GetBytes(options.UserName),
                                Encoding.UTF8.GetBytes(options.AuthPassword),
                                options.Authentication,
                                Encoding.UTF8.GetBytes(options.PrivacyPassword),
                                options.Privacy);
                        }
                        else
                        {
                            client.AddAuthUser(
                                Encoding.UTF8.GetBytes(options.UserName),
                                Encoding.UTF8.GetBytes(options.AuthPassword),
                                options.Authentication);
                        }
                    }
                    else if (!string.IsNullOrEmpty(options.UserName))
                    {
                        client.AddUser(Encoding.UTF8.GetBytes(options.UserName));
                    }
                    else
                    {
                        client.AddAnonymousUser();
                    }
                    
                    return client;

                #endregion

                #region default:

                default:
                    
                    // Surfaces as error 50004 when building the request, or as UnknownError when
                    // parsing a reply.
                    throw new ApplicationException("Invalid SNMP version");

                #endregion
            }
        }
        
        void OnSnmpResponse(byte[] data, int length, int port, Exception error)
        {
            lock (syncRoot)
            {
                // A reply arriving after a timeout, or a second reply, finds no pending request
                // and is dropped.
                if (pendingSnmpRequest == null)
                {
                    return;
                }
                
                pendingSnmpRequest = null;               
                                
                if (error != null)
                {
                    SocketException socketError = error as SocketException;
                    // MessageSize errors are let through, so the data handed to the callback is
                    // still parsed like a normal reply.
                    if (socketError != null && socketError.SocketErrorCode == SocketError.MessageSize)
                    {
                        // NOTE: treat this error level as Succeeded                        
                    }
                    else if (socketError != null)
                    {
                        int code = GetSocketErrorCode(socketError.SocketErrorCode);
                        OnError(code, error);
                        return;
                    }
                    else
                    {
                        OnError(UnknownError, error);
                        return;
                    }
                }
                    
                long elapsedMilliseconds = 0;
                // If the stopwatch was never started, the reported response time is 0 ms.
                if (this.stopwatch != null)
                {
                    stopwatch.Stop();
                    elapsedMilliseconds = stopwatch.ElapsedMilliseconds;
                }
                
                SnmpOptions options = (SnmpOptions)this.Options;                
                
                try
                {                  
                    // Parsing needs a client configured like the one that built the request, so a
                    // new one is made from the same options.
                    SnmpClient client = CreateClient();
                    
                    client.ParsePdu(data, length);
                    
                    StringBuilder text = new StringBuilder();
                    
                    // Wizard mode lists every OID and value, then reports success with value 0
                    // without checking any range.
                    if (this.Options.IsWizard)
                    {
                        foreach (VarBinding bind in client.GetPdu())
                        {
                            text.AppendLine();
                            text.Append(bind.GetOid());

                            text.Append(" = ");

                            text.Append(bind.GetValue());
                        }
                        string description = text.ToString();
                        OnSucceeded(0, description);
                    }
                    else
                    {
                        text.Append(string.Format(
                            "IP: {0}, Port: {1}, Response time: {2}ms", 
                            this.remoteAddress, port, elapsedMilliseconds));

                        bool inactive = false;
                        bool warnings = false;
                        bool passed = false;
                        // The first numeric value found becomes the value passed to OnWarning or
                        // OnSucceeded.
                        long responseValue = 0;

                        foreach (VarBinding bind in client.GetPdu())
                        {
                            long value;
                            // Only counter, integer and gauge values take part in grading; all
                            // other values are just listed.
                            if (IsNumeric(bind.GetValue(), out value))
                            {
                                // Every numeric binding sets warnings or passed, so this keeps
                                // only the first numeric value. Example: with a warning range of
                                // 80..100 and values 50 then 90, responseValue stays 50 while
                                // warnings becomes true, so OnWarning receives 50.
                                if (!inactive && !warnings && !passed)
                                {
                                    responseValue = value;
                                }

                                if (options.InactiveByValue)
                                {
                                    if (Between(value, options.InactiveMinValue, options.InactiveMaxValue))
                                    {
                                        inactive = true;
                                    }
                                }

                                // A value outside the warning range, or any value when warning
                                // checks are off, counts as passed, even one already marked
                                // inactive.
                                if (options.WarningByValue && Between(value, options.WarningMinValue, options.WarningMaxValue))
                                {
                                    warnings = true;                                        
                                }
                                else
                                {
                                    passed = true;
                                }
                            }

                            text.AppendLine();
                            text.Append("OID: ");
                            text.Append(bind.GetOid());

                            text.Append(", Value: ");
                            text.Append(bind.GetValue());
                        }

                        string result = text.ToString();
                        // Precedence is inactive (error 50001), then warning, then passed; with no
                        // numeric value at all, the result is error 50003.
                        if (inactive)
                        {
                            OnError(50001, result);
                        }
                        else if (warnings)
                        {
                            OnWarning(responseValue, result);
                        }
                        else if (passed)
                        {
                            OnSucceeded(responseValue, result);
                        }
                        else
                        {
                            OnError(50003, result);
                        }
                    }
                }
                catch (Exception exception)
                {
                    // A parse failure or any other exception is reported as UnknownError, and the
                    // pending request is already cleared by this point.
                    OnError(UnknownError, exception);
                }
            }
        }
        
        public override void Tick()
        {
            lock (syncRoot)
            {
                // Check for timeout
                if (pendingSnmpRequest != null)
                {
                    // Example: with TimeoutSec 5, the request is cancelled on the first check
                    // after more than 5000 ms. A null stopwatch means no timeout is applied.
                    if (stopwatch != null && stopwatch.ElapsedMilliseconds > Options.TimeoutSec * 1000)
                    {
                        // Clearing both fields before reporting makes any later reply be ignored
                        // by OnSnmpResponse.
                        stopwatch = null;
                        pendingSnmpRequest.Cancel();
                        pendingSnmpRequest = null;
                        OnError(TimeoutError, string.Empty);
                    }
                }                
            }
        }

        /// <summary>
        /// Maps counter, integer and gauge values to a long; any other type yields false with a
        /// result of 0.
        /// </summary>
        static bool IsNumeric(SnmpValue value, out long result)
        {
            CounterValue counter = value as CounterValue;
            if (counter != null)
            {
                result = counter.GetIntValue();
                return true;
            }

            IntegerValue integer = value as IntegerValue;
            if (integer != null)
            {
                result = integer.GetIntValue();
                return true;
            }

            GaugeValue gauge = value as GaugeValue;
            if (gauge != null)
            {
                // Any exception from this conversion ends in the UnknownError catch of
                // OnSnmpResponse.
                result = Convert.ToInt64(gauge.GetValue());
                return true;
            }

            result = 0;
            return false;
        }
    }
}
