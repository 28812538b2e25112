/*
 * Editor page that shows WmiOptions in form controls and writes them back. Init copies the options
 * into the controls and widens each numeric box to the full long range. In wizard mode it also
 * hides the range controls, locks namespace and query, and shrinks the page. Apply copies the
 * control values back. The inactive and warning checkboxes enable their range boxes through
 * UpdateState, and the browse button hands the current namespace and query to the IWmiBrowser
 * taken from the options in Init.
 */
using System;
using System.Windows.Forms;
using Sysavik.NetViewer.Plugins.API;

namespace Sysavik.NetViewer.Plugins.WMI
{
    public partial class WmiPluginEditor : UserControl, IPluginEditor
    {
        /// <summary>
        /// Set in Init and used by btWmiBrowser_Click, so Init has to run before the button can be
        /// used.
        /// </summary>
        private IWmiBrowser wmiBrowser;

        public WmiPluginEditor()
        {
            InitializeComponent();
        }

        public void Init(ScannerOptions options)
        {
            WmiOptions wmiOptions = (WmiOptions) options;

            wmiBrowser = wmiOptions.WmiBrowser;

            edNamespace.Text = wmiOptions.Namespace;
            edQuery.Text = wmiOptions.Query;

            cbInactive.Checked = wmiOptions.InactiveByValue;
            // The range is set before Value because NumericUpDown rejects values outside Minimum
            // to Maximum; with long bounds, any stored value loads.
            edInactiveMin.Minimum = long.MinValue;
            edInactiveMin.Maximum = long.MaxValue;
            edInactiveMin.Value = wmiOptions.InactiveMinValue;
            edInactiveMax.Minimum = long.MinValue;
            edInactiveMax.Maximum = long.MaxValue;
            edInactiveMax.Value = wmiOptions.InactiveMaxValue;

            cbWarning.Checked = wmiOptions.WarningByValue;
            edWarningMin.Minimum = long.MinValue;
            edWarningMin.Maximum = long.MaxValue;
            edWarningMin.Value = wmiOptions.WarningMinValue;
            edWarningMax.Minimum = long.MinValue;
            edWarningMax.Maximum = long.MaxValue;
            edWarningMax.Value = wmiOptions.WarningMaxValue;

            if (options.IsWizard)
            {
                cbWarning.Visible = false;
                edWarningMax.Visible = false;
                edWarningMin.Visible = false;
                lbWarningMax.Visible = false;
                cbInactive.Visible = false;
                edInactiveMax.Visible = false;
                edInactiveMin.Visible = false;
                lbInactiveMax.Visible = false;
                edQuery.Enabled = false;
                edNamespace.Enabled = false;
                // The page keeps a bottom margin equal to the top one; at designer sizes the query
                // box bottom is 46 + 58 = 104, so Height is 104 + 4 = 108.
                Height = edQuery.Bottom + edNamespace.Top;
            }

            // Called directly because setting Checked above raises CheckedChanged only when the
            // value actually changes.
            UpdateState();
        }

        /// <summary>
        /// Trims the namespace and query text. The decimal-to-long casts stay in range because Init
        /// limited every box to the long range.
        /// </summary>
        public void Apply(ScannerOptions options)
        {
            WmiOptions wmiOptions = (WmiOptions) options;

            wmiOptions.Namespace = edNamespace.Text.Trim();
            wmiOptions.Query = edQuery.Text.Trim();
            wmiOptions.InactiveByValue = cbInactive.Checked;
            wmiOptions.InactiveMinValue = (long) edInactiveMin.Value;
            wmiOptions.InactiveMaxValue = (long) edInactiveMax.Value;
            wmiOptions.WarningByValue = cbWarning.Checked;
            wmiOptions.WarningMinValue = (long) edWarningMin.Value;
            wmiOptions.WarningMaxValue = (long) edWarningMax.Value;
        }

        private void UpdateState()
        {
            edInactiveMin.Enabled = cbInactive.Checked;
            edInactiveMax.Enabled = cbInactive.Checked;
            lbInactiveMax.Enabled = cbInactive.Checked;

            edWarningMin.Enabled = cbWarning.Checked;
            edWarningMax.Enabled = cbWarning.Checked;
            lbWarningMax.Enabled = cbWarning.Checked;
        }

        private void cbInactive_CheckedChanged(object sender, EventArgs e)
        {
            UpdateState();
            // Focus moves only when the box is visible and enabled, so unchecking the box, or
            // wizard mode, leaves focus where it is.
            if (edInactiveMin.Visible && edInactiveMin.Enabled)
            {
                edInactiveMin.Focus();
            }
        }

        private void cbWarning_CheckedChanged(object sender, EventArgs e)
        {
            UpdateState();
            if (edWarningMin.Visible && edWarningMin.Enabled)
            {
                edWarningMin.Focus();
            }
        }

        private void edQuery_KeyDown(object sender, KeyEventArgs e)
        {
            // Ctrl+A selects the whole query text; the same key with Shift or Alt held is ignored.
            if (e.KeyCode == Keys.A && e.Control && !e.Shift && !e.Alt)
            {
                edQuery.SelectAll();
            }
        }

        /// <summary>
        /// Passes the trimmed current values; the boxes change only when the browser returns true,
        /// and focus goes back to the query either way.
        /// </summary>
        private void btWmiBrowser_Click(object sender, EventArgs e)
        {
            WmiQuery wmiQuery = new WmiQuery();
            wmiQuery.Namespace = edNamespace.Text.Trim();
            wmiQuery.Query = edQuery.Text.Trim();

            if (wmiBrowser.GetWmiQuery(FindForm(), wmiQuery))
            {
                edNamespace.Text = wmiQuery.Namespace;
                edQuery.Text = wmiQuery.Query;
            }

            edQuery.Focus();
        }
    }
}
