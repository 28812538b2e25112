/*
 * Reads ACPI thermal-zone temperatures over WMI and reports them in the configured unit. The base
 * scanner gets the root\WMI namespace and the query, plus inactive and warning ranges that run
 * from the user's threshold up to long.MaxValue. DecodeValue overrides the base decoding to
 * convert each raw reading, and GetDetails reuses it to list every sensor that decodes.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Sysavik.NetViewer.Plugins.API;
using System.Management;

namespace Sysavik.NetViewer.Plugins.WMI
{
    public class TemperatureScanner : AbstractWmiScanner
    {
        readonly TemperatureOptions temperatureOptions;

        public TemperatureScanner(string address,
            Account account,
            TemperatureOptions options,
            ScanCompletedCallback callback,
            object userObject)
            : base(address, account, options, callback, userObject)
        {
            // Kept with its concrete type so the overrides below can read the unit and threshold
            // fields without casting.
            temperatureOptions = options;
        }

        protected override string Namespace
        {
            get { return @"root\WMI"; }
        }

        protected override string Query
        {
            get { return "SELECT CurrentTemperature FROM MSAcpi_ThermalZoneTemperature"; }
        }

        protected override bool IsInactiveByValue
        {
            get { return temperatureOptions.InactiveByValue; }
        }

        protected override long InactiveMinValue
        {
            get { return temperatureOptions.InactiveValue; }
        }

        protected override long InactiveMaxValue
        {
            // Only the configured value bounds the inactive range, and the warning range below is
            // built the same way.
            get { return long.MaxValue; }
        }

        protected override bool IsWarningByValue
        {
            get { return temperatureOptions.WarningByValue; }
        }

        protected override long WarningMinValue
        {
            get { return temperatureOptions.WarningValue; }
        }

        protected override long WarningMaxValue
        {
            get { return long.MaxValue; }
        }

        protected override WmiOperation Operation
        {
            get { return WmiOperation.Maximum; }
        }

        protected override string GetDetails(List<PropertyData> props)
        {
            var details = new StringBuilder();
            for (int i = 0; i < props.Count; i++)
            {
                long value;
                // Sensor numbers follow the property index, not the count of decoded values, so if
                // the second property fails the output reads "Sensor1: 30°\nSensor3: 45°".
                if (DecodeValue(props[i], out value))
                {
                    // A newline goes only between entries, so there is no trailing separator, and
                    // when no property decodes the result is an empty string.
                    if (details.Length > 0)
                        details.Append('\n');
                    details.Append("Sensor");
                    details.Append(i + 1);
                    details.Append(": ");
                    details.Append(value);
                    details.Append('°');
                }
            }
            return details.ToString();
        }

        protected override bool DecodeValue(PropertyData prop, out long value)
        {
            if (base.DecodeValue(prop, out value))
            {
                switch (temperatureOptions.Unit)
                {
                    // value / 10 - 273.15
                    case TemperatureOptions.MeasureUnit.Celsius:
                        // The raw value is in tenths of a kelvin: 3032 gives 303.2 - 273.15 =
                        // 30.05, which rounds to 30.
                        value = (long)Math.Round(value / 10.0 - 273.15);
                        break;
                    // (value / 10 - 273.15) * 9 / 5 + 32
                    case TemperatureOptions.MeasureUnit.Fahrenheit:
                        // The same reading of 3032 gives 30.05 * 9 / 5 + 32 = 86.09, which rounds
                        // to 86.
                        value = (long)Math.Round(((value / 10.0 - 273.15) * 9 / 5) + 32);
                        break;
                    default:
                        value = value / 10;
                        break;
                }
                return true;
            }
            return false;
        }
    }
}
