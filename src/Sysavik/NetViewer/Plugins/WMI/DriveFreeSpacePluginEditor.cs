/*
 * Edits DriveFreeSpaceOptions in a user control: Init copies the options into checkboxes and
 * numeric fields, Apply copies them back, and each checkbox enables its matching input through
 * UpdateState.
 */
using System.Windows.Forms;
using System;
using Sysavik.NetViewer.Plugins.API;

namespace Sysavik.NetViewer.Plugins.WMI
{
    public partial class DriveFreeSpacePluginEditor : UserControl, IPluginEditor
    {
        public DriveFreeSpacePluginEditor()
        {
            InitializeComponent();
        }

        public void Init(ScannerOptions options)
        {
            var opts = (DriveFreeSpaceOptions) options;

            // An empty drive list leaves the box unchecked, and the text box keeps the text set in
            // InitializeComponent, so checking it later offers a starting list.
            cbDrives.Checked = string.IsNullOrEmpty(opts.Drives) == false;

            if (string.IsNullOrEmpty(opts.Drives) == false)
            {
                edDrives.Text = opts.Drives;
            }

            cbInactive.Checked = opts.InactiveByValue;

            // Setting the range to all long values first lets any stored threshold be assigned,
            // since NumericUpDown throws when Value falls outside Minimum..Maximum.
            edInactiveValue.Minimum = long.MinValue;
            edInactiveValue.Maximum = long.MaxValue;
            edInactiveValue.Value = opts.InactiveValue;

            cbWarning.Checked = opts.WarningByValue;

            edWarningValue.Minimum = long.MinValue;
            edWarningValue.Maximum = long.MaxValue;
            edWarningValue.Value = opts.WarningValue;

            // Setting Checked to its current value raises no CheckedChanged, so this call is what
            // sets the inputs' Enabled state after loading.
            UpdateState();
        }

        public void Apply(ScannerOptions options)
        {
            var opts = (DriveFreeSpaceOptions) options;

            if(cbDrives.Checked)
            {
                opts.Drives = edDrives.Text;
            }
            else
            {
                // Clearing the list makes Save omit the key, and the scanner then queries all
                // fixed local volumes.
                opts.Drives = "";
            }

            opts.InactiveByValue = cbInactive.Checked;
            opts.InactiveValue = (long)edInactiveValue.Value;

            opts.WarningByValue = cbWarning.Checked;
            opts.WarningValue = (long)edWarningValue.Value;
        }

        private void UpdateState()
        {
            edInactiveValue.Enabled = cbInactive.Checked;
            edWarningValue.Enabled = cbWarning.Checked;
            edDrives.Enabled = cbDrives.Checked;
        }

        private void cbInactive_CheckedChanged(object sender, EventArgs e)
        {
            UpdateState();
            // Focus moves only when the input is shown and has just been enabled; unchecking
            // disables it, so focus stays on the checkbox.
            if(edInactiveValue.Visible && edInactiveValue.Enabled)
            {
                edInactiveValue.Focus();
            }
        }

        private void cbWarning_CheckedChanged(object sender, EventArgs e)
        {
            UpdateState();
            if(edWarningValue.Visible && edWarningValue.Enabled)
            {
                edWarningValue.Focus();
            }
        }

        private void cbDrives_CheckedChanged(object sender, EventArgs e)
        {
            UpdateState();
            if (edDrives.Visible && edDrives.Enabled)
            {
                edDrives.Focus();
            }
        }
    }
}
