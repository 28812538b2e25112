/*
 * Builds the WMI query for volume free space and converts its results for the base scanner. Query
 * picks volumes from the Drives option, and the threshold properties expose the option values as
 * ranges starting at 0. DecodeValue turns FreeSpace bytes into megabytes, and GetDetails formats
 * one line per volume through that same conversion.
 */
using System.Collections.Generic;
using System.Management;
using Sysavik.NetViewer.Plugins.API;
using System.Text;

namespace Sysavik.NetViewer.Plugins.WMI
{
    /// <summary>
    /// Reads Win32_Volume over WMI. Operation Minimum makes the smallest free space among the returned
    /// drives the measured value.
    /// </summary>
    public class DriveFreeSpaceScanner : AbstractWmiScanner
    {
        private readonly DriveFreeSpaceOptions options;

        public DriveFreeSpaceScanner(string address, Account account, DriveFreeSpaceOptions options, ScanCompletedCallback callback, object userObject)
            : base(address, account, options, callback, userObject)
        {
            this.options = options;
        }

        protected override string Namespace
        {
            get { return @"root\cimv2"; }
        }

        protected override string Query
        {
            get {
                // After lowercasing, only the letters a to z are kept, so colons, spaces and
                // digits are ignored, and the HashSet drops repeats.
                var letters = new HashSet<char>();

                foreach(char c in options.Drives.ToLowerInvariant())
                {
                    if( c >= 'a' && c <= 'z')
                    {
                        letters.Add(c);
                    }
                }

                if (letters.Count == 0)
                {
                    // With no usable letter, the query selects every volume that has a drive
                    // letter and whose DriveType is 3, a local disk.
                    return "SELECT DriveLetter, FreeSpace FROM Win32_Volume WHERE DriveType=3 and DriveLetter IS NOT NULL";
                }
                else
                {
                    var list = new List<char>(letters);
                    // Sorting gives the same query text for the same set of letters; for Drives
                    // "D: c: C:" the result ends in WHERE DriveLetter='c:' or DriveLetter='d:'.
                    // This branch has no DriveType filter.
                    list.Sort();

                    var builder = new StringBuilder();

                    foreach (char c in list)
                    {
                        if (builder.Length == 0)
                        {
                            builder.Append("SELECT DriveLetter, FreeSpace FROM Win32_Volume WHERE ");
                        }
                        else
                        {
                            builder.Append(" or ");
                        }

                        builder.Append("DriveLetter='");
                        builder.Append(c);
                        builder.Append(":'");
                    }

                    return builder.ToString();
                }
            }
        }

        protected override bool IsInactiveByValue
        {
            get { return options.InactiveByValue; }
        }

        /// <summary>
        /// The inactive and warning ranges run from 0 up to the configured megabyte value, which
        /// matches the editor's "less or equal" wording.
        /// </summary>
        protected override long InactiveMinValue
        {
            get { return 0; }
        }

        protected override long InactiveMaxValue
        {
            get { return options.InactiveValue; }
        }

        protected override bool IsWarningByValue
        {
            get { return options.WarningByValue; }
        }

        protected override long WarningMinValue
        {
            get { return 0; }
        }

        protected override long WarningMaxValue
        {
            get { return options.WarningValue; }
        }

        protected override WmiOperation Operation
        {
            get { return WmiOperation.Minimum; }
        }

        protected override string GetDetails(List<PropertyData> props)
        {
            var builder = new StringBuilder();

            foreach (PropertyData data in props)
            {
                if (data.Name == "DriveLetter")
                {
                    // A newline comes before every drive letter after the first, so each volume
                    // gets its own line, such as "C: 2048 Mb".
                    if (builder.Length > 0)
                    {
                        builder.Append('\n');
                    }

                    builder.Append(data.Value.ToString());
                    builder.Append(' ');
                }
                else
                {
                    long value;

                    // Other properties go through DecodeValue, which accepts only FreeSpace, so
                    // any other property adds no text.
                    if (DecodeValue(data, out value))
                    {
                        builder.Append(value);
                        builder.Append(" Mb");
                    }
                }
            }

            return builder.ToString();
        }

        protected override bool DecodeValue(PropertyData prop, out long value)
        {
            if (prop.Name == "FreeSpace" && base.DecodeValue(prop, out value))
            {
                // The byte count is divided by 1024 twice and rounded to the nearest megabyte, so
                // 1,610,612,736 bytes gives 1536; Math.Round's default rounds a .5 result to the
                // even neighbour.
                value = (long)System.Math.Round(value/1024.0/1024.0);
                return true;
            }

            value = 0;
            return false;
        }
    }
}
