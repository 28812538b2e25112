/*
 * Concrete scanner that takes every setting from WmiOptions, always reports the maximum of the
 * decoded values, and builds details that list the query followed by each property. Because
 * Operation is fixed, the reported number is the largest among all numeric properties of all
 * returned objects.
 */
using System.Collections.Generic;
using System.Management;
using System.Text;
using Sysavik.NetViewer.Plugins.API;

namespace Sysavik.NetViewer.Plugins.WMI
{
    public class WmiScanner : AbstractWmiScanner
    {
        /// <summary>
        /// The same object that was passed to the base constructor, kept with its WmiOptions type
        /// for the property getters.
        /// </summary>
        private readonly WmiOptions wmiOptions;

        public WmiScanner(string address, Account account, WmiOptions options, ScanCompletedCallback callback, object userObject) :
            base(address, account, options, callback, userObject)
        {
            wmiOptions = options;
        }

        protected override string Namespace
        {
            get { return wmiOptions.Namespace; }
        }

        protected override string Query
        {
            get { return wmiOptions.Query; }
        }

        protected override bool IsInactiveByValue
        {
            get { return wmiOptions.InactiveByValue; }
        }

        protected override long InactiveMinValue
        {
            get { return wmiOptions.InactiveMinValue; }
        }

        protected override long InactiveMaxValue
        {
            get { return wmiOptions.InactiveMaxValue; }
        }

        protected override bool IsWarningByValue
        {
            get { return wmiOptions.WarningByValue; }
        }

        protected override long WarningMinValue
        {
            get { return wmiOptions.WarningMinValue; }
        }

        protected override long WarningMaxValue
        {
            get { return wmiOptions.WarningMaxValue; }
        }

        protected override WmiOperation Operation
        {
            // Fixed here; WmiOptions has no operation setting, so the editor cannot change it.
            get { return WmiOperation.Maximum; }
        }

        /// <summary>
        /// The details are the query line followed by one "Name: value" line per property, with
        /// null values shown as empty; two properties give three lines.
        /// </summary>
        protected override string GetDetails(List<PropertyData> props)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine(Query);
            foreach (PropertyData prop in props)
            {
                sb.Append(prop.Name);
                sb.Append(": ");
                sb.AppendLine(prop.Value != null ? prop.Value.ToString() : "");
            }

            return sb.ToString();
        }
    }
}
