/*
 * Runs the generic WMI query plug-in, the drive free-space plug-in and the temperature plug-in
 * against a text file of WMI rows. The file's path is passed through the WMI_DATA_FILE environment
 * variable. Each test turns stored Options into scanner options through the plug-in and scans
 * 127.0.0.1. It then checks the state, value, details or error code. Error 50001 follows an
 * inactive range, 50003 a query with no numbers, and 50004 a query that cannot run.
 */
using System;
using System.IO;
using Sysavik.NetViewer.Plugins.API;
using Sysavik.NetViewer.Plugins.WMI;
using Xunit;

namespace Sysavik.NetViewer.Plugins.Tests
{
    /// <summary>
    /// The WMI plug-ins against the stand-in's data, which this class writes.
    /// </summary>
    public class WmiTests
    {
        /// <summary>
        /// Each row gives a namespace, a class and Name=Value properties, with quotes around a
        /// value that holds a space. FreeSpace values are whole megabytes: 10485760 is 10 ×
        /// 1048576. CurrentTemperature is in tenths of a kelvin: 3021 gives 302.1 − 273.15 ≈ 29°C.
        /// </summary>
        private const string Data = @"# test host
root\cimv2 Win32_Volume DriveLetter=C: DriveType=3 FreeSpace=10485760 Label=""System disk""
root\cimv2 Win32_Volume DriveLetter=D: DriveType=3 FreeSpace=5242880
root\cimv2 Win32_Volume DriveLetter=E: DriveType=3 FreeSpace=1048576
root\cimv2 Win32_Volume DriveLetter=F: DriveType=5 FreeSpace=0
root\cimv2 Win32_Volume DriveType=3 FreeSpace=0
root\cimv2 Win32_Process Name=init ThreadCount=3
root\cimv2 Win32_Process Name=sshd ThreadCount=7
root\WMI MSAcpi_ThermalZoneTemperature InstanceName=TZ0 CurrentTemperature=3021
root\WMI MSAcpi_ThermalZoneTemperature InstanceName=TZ1 CurrentTemperature=3181
";

        /// <summary>
        /// xUnit builds a new instance for each test, so every test starts with the file rewritten
        /// and the variable set, including after NoDataFile clears it.
        /// </summary>
        public WmiTests()
        {
            string file = Path.Combine(Path.GetTempPath(), "wmi-tests.txt");
            File.WriteAllText(file, Data);
            Environment.SetEnvironmentVariable("WMI_DATA_FILE", file);
        }

        private static ScanResult Scan(Plugin plugin, Options stored, bool wizard = false)
        {
            ScannerOptions options = plugin.LoadOptions(stored);
            options.IsWizard = wizard;
            return Host.Scan(plugin, "127.0.0.1", options);
        }

        private static Options Query(string query)
        {
            return new Options { { "Namespace", @"root\cimv2" }, { "Query", query } };
        }

        [Fact]
        public void QueryReportsMaximumByRanges()
        {
            // The rows hold ThreadCount 3 and 7, and the value is their maximum, 7.
            var active = Scan(new WmiPlugin(), Query("SELECT ThreadCount FROM Win32_Process"));
            Assert.Equal(ResultState.Active, active.State);
            Assert.Equal(7, active.Value);

            // Lower-case keywords and 'SSHD' still match, and both rows pass the WHERE. The
            // maximum, 7, lies in the warning range 5..10.
            var stored = Query("select threadcount from win32_process where Name='SSHD' or Name='init' and ThreadCount=3");
            stored["WarningByValue"] = "true";
            stored["WarningMinValue"] = "5";
            stored["WarningMaxValue"] = "10";
            var warning = Scan(new WmiPlugin(), stored);
            Assert.Equal(ResultState.Warning, warning.State);
            Assert.Equal(7, warning.Value);

            // The inactive range 3..3 holds init's ThreadCount 3, not the maximum 7.
            stored["InactiveByValue"] = "true";
            stored["InactiveMinValue"] = "3";
            stored["InactiveMaxValue"] = "3";
            Assert.Equal(50001, Scan(new WmiPlugin(), stored).ErrorCode);
        }

        [Fact]
        public void QueryWithoutNumbers()
        {
            // Only the sshd row has ThreadCount 7. Name is text and Missing is no property, so
            // there is no number. The details echo the query and list each property, leaving
            // Missing empty.
            var result = Scan(new WmiPlugin(), Query("SELECT Name, Missing FROM Win32_Process WHERE ThreadCount = 7"));
            Assert.Equal(50003, result.ErrorCode);
            // Removing carriage returns lets the check pass with either line ending.
            Assert.Equal("SELECT Name, Missing FROM Win32_Process WHERE ThreadCount = 7\nName: sshd\nMissing: \n", result.Details.Replace("\r", ""));
        }

        [Fact]
        public void WizardListsProperties()
        {
            // In wizard mode, SELECT * lists every property of each row, and the value is 0.
            var result = Scan(new WmiPlugin(), Query("SELECT * FROM Win32_Process"), wizard: true);
            Assert.Equal(ResultState.Active, result.State);
            Assert.Equal(0, result.Value);
            Assert.Contains("Name: init\nThreadCount: 3\nName: sshd\nThreadCount: 7", result.Details.Replace("\r", ""));
        }

        /// <summary>
        /// The cases are an empty query, a SELECT with no properties, a WHERE cut off after "=",
        /// and a namespace with no rows.
        /// </summary>
        [Theory]
        [InlineData(@"root\cimv2", "")]
        [InlineData(@"root\cimv2", "SELECT FROM Win32_Process")]
        [InlineData(@"root\cimv2", "SELECT Name FROM Win32_Process WHERE Name = ")]
        [InlineData(@"root\nothing", "SELECT Name FROM Win32_Process")]
        public void QueryThatCannotRun(string ns, string query)
        {
            Assert.Equal(50004, Scan(new WmiPlugin(), new Options { { "Namespace", ns }, { "Query", query } }).ErrorCode);
        }

        [Fact]
        public void NoDataFile()
        {
            Environment.SetEnvironmentVariable("WMI_DATA_FILE", null);
            Assert.Equal(50004, Scan(new WmiPlugin(), Query("SELECT Name FROM Win32_Process")).ErrorCode);
        }

        [Fact]
        public void DriveFreeSpaceOfChosenDrives()
        {
            // Drive letters are separated by spaces and matched case-insensitively. The value is
            // the smaller free space, 5 of 10 and 5 Mb.
            var result = Scan(new DriveFreeSpacePlugin(), new Options { { "Drives", "c: D:" } });
            Assert.Equal(ResultState.Active, result.State);
            Assert.Equal(5, result.Value);
            Assert.Equal("C: 10 Mb\nD: 5 Mb", result.Details);
        }

        [Fact]
        public void DriveFreeSpaceOfEveryFixedDrive()
        {
            // With no Drives option, only lettered rows with DriveType 3 are listed, so F and the
            // unlettered row drop out. The minimum is 1 Mb, which meets WarningValue 1.
            var result = Scan(new DriveFreeSpacePlugin(), new Options { { "WarningByValue", "true" }, { "WarningValue", "1" } });
            Assert.Equal(ResultState.Warning, result.State);
            Assert.Equal(1, result.Value);
            Assert.Equal("C: 10 Mb\nD: 5 Mb\nE: 1 Mb", result.Details);
        }

        [Fact]
        public void TemperatureOfHottestSensor()
        {
            // The sensors read 3021 and 3181, which give 29°C and 45°C, and the hottest sets the
            // value.
            var celsius = Scan(new TemperaturePlugin(), new Options());
            Assert.Equal(ResultState.Active, celsius.State);
            Assert.Equal(45, celsius.Value);
            Assert.Equal("Sensor1: 29°\nSensor2: 45°", celsius.Details);

            // 45°C is 45 × 9/5 + 32 = 113°F, which equals WarningValue.
            var fahrenheit = Scan(new TemperaturePlugin(), new Options { { "Unit", "Fahrenheit" }, { "WarningByValue", "true" }, { "WarningValue", "113" } });
            Assert.Equal(ResultState.Warning, fahrenheit.State);
            Assert.Equal(113, fahrenheit.Value);

            // An inactive value equal to the hottest reading, 45, yields error 50001.
            Assert.Equal(50001, Scan(new TemperaturePlugin(), new Options { { "InactiveByValue", "true" }, { "InactiveValue", "45" } }).ErrorCode);
        }
    }
}
