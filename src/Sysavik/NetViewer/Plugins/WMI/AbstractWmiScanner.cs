/*
 * Runs a WMI query against a remote host on a thread-pool thread, flattens every property of every
 * returned object into one list, and turns that list into a scan result. Subclasses supply the
 * namespace, the query text, the inactive and warning ranges, the aggregation mode and the details
 * text, while this class does the connecting, decoding and classifying. BeginScan queues
 * ExecuteProcess, which connects, collects the properties, calls GetDetails, decodes numbers
 * through DecodeValue and hands them to ProcessValues. The outcome is reported through OnError,
 * OnWarning or OnSucceeded.
 */
using System;
using System.Collections.Generic;
using System.Management;
using System.Threading;
using Sysavik.NetViewer.Plugins.API;

namespace Sysavik.NetViewer.Plugins.WMI
{
    public abstract class AbstractWmiScanner : Scanner
    {
        /// <summary>
        /// ProcessValues reports this code through OnError when any value lies in the inactive
        /// range, and the aggregated value is discarded.
        /// </summary>
        private const int ErroneousValue = 50001;
        /// <summary>
        /// Reported when no property decoded to a number, so no value reached any of the
        /// classification branches.
        /// </summary>
        private const int ValueNotFoundError = 50003;
        /// <summary>
        /// Reported for any exception thrown in ExecuteProcess while connecting, querying, building
        /// details or processing values.
        /// </summary>
        private const int UnableToExecuteError = 50004;

        /// <summary>
        /// Credentials for the connection; the user name and password are each applied only when
        /// set, otherwise ConnectionOptions keeps its defaults.
        /// </summary>
        private readonly Account account;

        /// <summary>
        /// Joined with the host to form the management scope path.
        /// </summary>
        protected abstract string Namespace { get; }
        /// <summary>
        /// Query text wrapped in a SelectQuery; every property of every object it returns is
        /// evaluated, not just one column.
        /// </summary>
        protected abstract string Query { get; }
        /// <summary>
        /// When true, any value within InactiveMinValue to InactiveMaxValue turns the whole scan
        /// into an error, and this check takes priority over the warning check.
        /// </summary>
        protected abstract bool IsInactiveByValue { get; }
        protected abstract long InactiveMinValue { get; }
        protected abstract long InactiveMaxValue { get; }
        /// <summary>
        /// When true, values within the warning range downgrade the result to a warning, unless
        /// some value was already inactive.
        /// </summary>
        protected abstract bool IsWarningByValue { get; }
        protected abstract long WarningMinValue { get; }
        protected abstract long WarningMaxValue { get; }
        /// <summary>
        /// Chooses how all decoded values fold into the single reported number; Summary and Average
        /// both sum, and Average then divides by the count.
        /// </summary>
        protected abstract WmiOperation Operation { get; }

        /// <summary>
        /// Builds the text passed with every outcome; it receives all collected properties,
        /// including null and non-numeric ones, and runs in wizard mode too.
        /// </summary>
        protected abstract string GetDetails(List<PropertyData> props);

        public AbstractWmiScanner(string address, Account account, ScannerOptions options, ScanCompletedCallback callback, object userObject) :
            base(address, options, callback, userObject)
        {
            this.account = account;
        }

        /// <summary>
        /// Returns at once because the query runs on a thread-pool thread, so the completion
        /// callbacks fire on that thread; the catch only covers a failure to queue the work item.
        /// </summary>
        public override void BeginScan()
        {
            try
            {
                ThreadPool.QueueUserWorkItem(ExecuteProcess);
            }
            catch (Exception exception)
            {
                OnError(UnknownError, exception);
            }
        }

        /// <summary>
        /// A null value, or one that Convert.ToInt64 rejects, yields false and 0, and the caller
        /// skips that property. Fractional numbers are rounded, so 3.6 becomes 4. The method is
        /// virtual so a subclass can decode differently.
        /// </summary>
        protected virtual bool DecodeValue(PropertyData prop, out long value)
        {
            if (prop.Value != null)
            {
                try
                {
                    value = Convert.ToInt64(prop.Value);
                    return true;
                }
                catch { }
            }
            value = 0L;
            return false;
        }

        private void ExecuteProcess(object state)
        {
            try
            {
                ConnectionOptions connectionOptions = new ConnectionOptions();
                if (!string.IsNullOrEmpty(account.User))
                {
                    connectionOptions.Username = account.User;
                }
                if (account.Password != null && account.Password.Length > 0)
                {
                    connectionOptions.SecurePassword = account.Password;
                }
                // The same timeout is used for connecting and, below, for enumerating the results.
                connectionOptions.Timeout = TimeSpan.FromSeconds(Options.TimeoutSec);

                // For host HOST and namespace root\WMI the path is \\HOST\root\WMI.
                ManagementScope managementScope = new ManagementScope(@"\\" + Host + @"\" + Namespace, connectionOptions);

                EnumerationOptions enumerationOptions = new EnumerationOptions();
                enumerationOptions.Timeout = TimeSpan.FromSeconds(Options.TimeoutSec);
                // Get waits for the results, and the collection can be walked only once, which the
                // single loop below relies on; EnumerateDeep includes instances of subclasses.
                enumerationOptions.ReturnImmediately = false;
                enumerationOptions.Rewindable = false;
                enumerationOptions.EnumerateDeep = true;

                ObjectQuery objectQuery = new SelectQuery(Query);

                using (ManagementObjectSearcher objectSearcher = new ManagementObjectSearcher(managementScope, objectQuery, enumerationOptions))
                {
                    // The properties of all objects go into one list, so rows are not kept apart:
                    // three objects with two numeric properties each give six values.
                    List<PropertyData> properties = new List<PropertyData>();
                    List<ManagementBaseObject> objects = new List<ManagementBaseObject>();
                    foreach (ManagementBaseObject managementObject in objectSearcher.Get())
                    {
                        // A property reads its value from its object, so each object is disposed
                        // only after the values are read below.
                        objects.Add(managementObject);
                        foreach (PropertyData prop in managementObject.Properties)
                        {
                            properties.Add(prop);
                        }
                    }
                    try
                    {
                        string details = GetDetails(properties);
                        // Wizard mode reports 0 with the details and skips the range checks; the
                        // finally block still disposes the objects.
                        if (Options.IsWizard)
                        {
                            OnSucceeded(0L, details);
                            return;
                        }

                        List<long> data = new List<long>();

                        long val;
                        // Null and non-numeric properties drop out here, so a query that returns
                        // only strings leaves an empty list and ends in ValueNotFoundError.
                        foreach (PropertyData pd in properties)
                        {
                            if (DecodeValue(pd, out val))
                            {
                                data.Add(val);
                            }
                        }

                        ProcessValues(data, details);
                    }
                    finally
                    {
                        foreach (ManagementBaseObject managementObject in objects)
                        {
                            managementObject.Dispose();
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                OnError(UnableToExecuteError, exception);
            }
        }

        /// <summary>
        /// Classifies each value and folds all of them, whatever their class, into one number.
        /// Inactive has the highest priority, then warning, then success, and an empty list reaches
        /// none of these.
        /// </summary>
        private void ProcessValues(List<long> values, string details)
        {
            bool inactive = false;
            bool warning = false;
            bool success = false;

            long outVal = 0;
            long cnt = values.Count;

            for (int i = 0; i < cnt; i++)
            {
                long val = values[i];

                // A value that lies in both ranges counts only as inactive, because the warning
                // check sits in the else branch.
                if (IsInactiveByValue && Between(val, InactiveMinValue, InactiveMaxValue))
                {
                    inactive = true;
                }
                else if (IsWarningByValue && Between(val, WarningMinValue, WarningMaxValue))
                {
                    warning = true;
                }
                else
                {
                    success = true;
                }

                // The first value seeds outVal, so Minimum and Maximum never compare against the
                // initial 0. With the values 5, 20 and 12, Maximum gives 20, Minimum gives 5 and
                // Summary gives 37.
                if (i > 0)
                {
                    switch (Operation)
                    {
                        case WmiOperation.Minimum:
                            outVal = Math.Min(outVal, val);
                            break;
                        case WmiOperation.Maximum:
                            outVal = Math.Max(outVal, val);
                            break;
                        default:
                            outVal += val;
                            break;
                    }
                }
                else
                {
                    outVal = val;
                }
            }

            if (Operation == WmiOperation.Average)
            {
                // The sum is divided by the count and rounded: 37 / 3 = 12.33 gives 12, and 7 / 2
                // = 3.5 gives 4 because Math.Round rounds halves to even.
                outVal = (long) Math.Round((1.0 * outVal)/cnt);
            }

            if (inactive)
            {
                OnError(ErroneousValue, details);
            }
            else if (warning)
            {
                OnWarning(outVal, details);
            }
            else if (success)
            {
                OnSucceeded(outVal, details);
            }
            else
            {
                OnError(ValueNotFoundError, details);
            }
        }
    }
}
