/*
 * Edits temperature scanner options. Init copies a TemperatureOptions into the unit radio buttons,
 * threshold checkboxes and numeric boxes, and Apply writes the controls back into the options.
 * Each threshold box is enabled only while its checkbox is checked. UpdateState keeps them in step
 * on load and on each checkbox change.
 */
using System;
using System.Windows.Forms;
using Sysavik.NetViewer.Plugins.API;

namespace Sysavik.NetViewer.Plugins.WMI
{
    public partial class TemperaturePluginEditor : UserControl, IPluginEditor
    {

        public TemperaturePluginEditor()
        {
            InitializeComponent();
        }

        #region IPluginEditor Members

        public void Init(ScannerOptions options)
        {
            TemperatureOptions _options = (TemperatureOptions)options;
            rbCelsius.Checked = (_options.Unit == TemperatureOptions.MeasureUnit.Celsius);
            rbFahrenheit.Checked = (_options.Unit == TemperatureOptions.MeasureUnit.Fahrenheit);
            cbInactive.Checked = _options.InactiveByValue;
            // The range is widened before Value is set, because NumericUpDown throws when Value
            // falls outside Minimum..Maximum.
            edInactiveValue.Minimum = long.MinValue;
            edInactiveValue.Maximum = long.MaxValue;
            edInactiveValue.Value = _options.InactiveValue;
            cbWarning.Checked = _options.WarningByValue;
            edWarningValue.Minimum = long.MinValue;
            edWarningValue.Maximum = long.MaxValue;
            edWarningValue.Value = _options.WarningValue;
            UpdateState();
        }

        public void Apply(ScannerOptions options)
        {
            TemperatureOptions _options = (TemperatureOptions)options;
            // With neither radio button checked, for example when Unit matched neither in Init,
            // Fahrenheit is stored.
            _options.Unit = rbCelsius.Checked ? TemperatureOptions.MeasureUnit.Celsius : TemperatureOptions.MeasureUnit.Fahrenheit;
            _options.InactiveByValue = cbInactive.Checked;
            // The value cannot overflow the cast, since Init bounded the box to the long range.
            _options.InactiveValue = (long)edInactiveValue.Value;
            _options.WarningByValue = cbWarning.Checked;
            _options.WarningValue = (long)edWarningValue.Value;
        }

        #endregion

        private void UpdateState()
        {
            edInactiveValue.Enabled = cbInactive.Checked;
            edWarningValue.Enabled = cbWarning.Checked;
        }

        private void cbInactive_CheckedChanged(object sender, EventArgs e)
        {
            UpdateState();
            // Focus moves only when the box was just enabled, not when the checkbox was cleared.
            if (edInactiveValue.Visible && edInactiveValue.Enabled)
                edInactiveValue.Focus();
        }

        private void cbWarning_CheckedChanged(object sender, EventArgs e)
        {
            UpdateState();
            if (edWarningValue.Visible && edWarningValue.Enabled)
                edWarningValue.Focus();
        }
    }
}
