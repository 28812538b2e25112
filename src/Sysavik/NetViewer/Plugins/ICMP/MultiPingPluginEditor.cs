/*
 * Edits a MultiPingOptions object through the designer's numeric fields. Init copies the options
 * into the controls and Apply writes them back as ints; the checkbox enables or disables the
 * warning-threshold field.
 */
namespace Sysavik.NetViewer.Plugins.ICMP
{
  using System;
  using System.Windows.Forms;
  using API;

  public partial class MultiPingPluginEditor : UserControl, IPluginEditor
  {
    public MultiPingPluginEditor()
    {
      InitializeComponent();
    }

    #region IPluginEditor

    public void Init( ScannerOptions options )
    {
      // Throws InvalidCastException unless options is a MultiPingOptions; each value must also lie
      // within its control's Minimum and Maximum.
      var opts = (MultiPingOptions)options;
      edTimeout.Value = opts.TimeoutSec;
      edCount.Value = opts.RequestCount;
      edDelay.Value = opts.RequestDelayMs;
      cbWarning.Checked = opts.AllowWarning;
      edWarning.Value = opts.WarningResponseTimeMs;

      // Called explicitly because CheckedChanged does not fire when Checked keeps its value.
      UpdateState();
    }

    public void Apply( ScannerOptions options )
    {
      var opts = (MultiPingOptions)options;
      opts.TimeoutSec = (int)edTimeout.Value;
      opts.RequestCount = (int)edCount.Value;
      opts.RequestDelayMs = (int)edDelay.Value;
      opts.AllowWarning = cbWarning.Checked;
      opts.WarningResponseTimeMs = (int)edWarning.Value;
    }

    #endregion

    private void UpdateState()
    {
      edWarning.Enabled = cbWarning.Checked;
    }

    private void cbWarning_CheckedChanged( object sender, EventArgs e )
    {
      UpdateState();

      // Moves focus only when the field has just been enabled and is shown.
      if ( edWarning.Enabled && edWarning.Visible )
        edWarning.Focus();
    }

  }
}
