/*
 * Copies the ping warning settings between a PingOptions object and a checkbox and numeric box:
 * Init fills the controls, Apply writes them back, and the box is enabled only while the checkbox
 * is ticked.
 */
using System;
using System.Windows.Forms;
using Sysavik.NetViewer.Plugins.API;

namespace Sysavik.NetViewer.Plugins.ICMP
{
    public partial class PingPluginEditor : UserControl, IPluginEditor
    {
        public PingPluginEditor()
        {
            InitializeComponent();
        }

        public void Init(ScannerOptions options)
        {
            PingOptions opt = (PingOptions)options;
            cbWarning.Checked = opt.AllowWarning;
            // Values outside the designer range of 0 to 30000 make NumericUpDown throw
            // ArgumentOutOfRangeException.
            edWarning.Value = opt.WarningResponseTimeMs;
            // Setting Checked to its current value raises no CheckedChanged, so the enabled state
            // is synced here.
            UpdateState();
        }

        public void Apply(ScannerOptions options)
        {
            PingOptions opt = (PingOptions)options;
            opt.AllowWarning = cbWarning.Checked;
            // The threshold is saved even when the warning is off.
            opt.WarningResponseTimeMs = (int)edWarning.Value;
        }

        private void UpdateState()
        {
            edWarning.Enabled = cbWarning.Checked;
        }

        private void cbWarning_CheckedChanged(object sender, EventArgs e)
        {
            UpdateState();
            if (edWarning.Enabled && edWarning.Visible)
                edWarning.Focus();
        }
    }
}
