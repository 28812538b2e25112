using System;
namespace Sysavik.NetViewer.Plugins.API
{
	using System.Windows.Forms;

	/// <summary>
	/// Base editor for plugins which use some kind of sockets
	/// or services based on sockets. Provides properties
	/// to edit the port, timeout and check settings which are
	/// common for almost all socket-based plugins.
	/// </summary>
	public partial class SocketPluginEditor : UserControl, IPluginEditor
	{
		public SocketPluginEditor()
		{
			this.InitializeComponent();
		}

		public void Init( ScannerOptions options )
		{
			// Casting first means a non-SocketOptions argument throws before any control changes.
			SocketOptions sops = (SocketOptions)options;
			// Value throws outside Minimum..Maximum; timeout and check count keep the default
			// range 0 to 100.
			this.edTimeout.Value = options.TimeoutSec;
			this.edCheckCount.Value = options.CheckCount;
			this.edCheckDelay.Value = options.CheckDelayMs;
			this.edPort.Value = sops.Port;
			this.cbWarning.Checked = sops.AllowWarning;
			this.edWarning.Value = sops.WarningResponseTimeMs;
			// Setting Checked to its current value raises no CheckedChanged, so sync here.
			this.UpdateState();
		}

		public void Apply( ScannerOptions options )
		{
			// Casting before any write leaves options untouched when it is not SocketOptions.
			SocketOptions sops = (SocketOptions)options;
			options.TimeoutSec = (int)this.edTimeout.Value;
			options.CheckCount = (int)this.edCheckCount.Value;
			options.CheckDelayMs = (int)this.edCheckDelay.Value;
			sops.Port = (int)this.edPort.Value;
			sops.AllowWarning = this.cbWarning.Checked;
			sops.WarningResponseTimeMs = (int)this.edWarning.Value;
		}

		private void UpdateState()
		{
			this.edWarning.Enabled = this.cbWarning.Checked;
		}

		private void cbWarning_CheckedChanged( object sender, EventArgs e )
		{
			this.UpdateState();
			if ( this.edWarning.Enabled && this.edWarning.Visible )
			{
				this.edWarning.Focus();
			}
		}
	}
}
