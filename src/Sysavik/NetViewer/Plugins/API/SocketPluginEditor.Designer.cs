namespace Sysavik.NetViewer.Plugins.API
{
	partial class SocketPluginEditor
	{
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.edPort = new System.Windows.Forms.NumericUpDown();
			this.lbPort = new System.Windows.Forms.Label();
			this.edWarning = new System.Windows.Forms.NumericUpDown();
			this.cbWarning = new System.Windows.Forms.CheckBox();
			this.edCheckDelay = new System.Windows.Forms.NumericUpDown();
			this.lbCheckDelay = new System.Windows.Forms.Label();
			this.edCheckCount = new System.Windows.Forms.NumericUpDown();
			this.lbCheckCount = new System.Windows.Forms.Label();
			this.edTimeout = new System.Windows.Forms.NumericUpDown();
			this.lbTimeout = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.edPort)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.edWarning)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.edCheckDelay)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.edCheckCount)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.edTimeout)).BeginInit();
			this.SuspendLayout();
			// 
			// edPort
			// 
			this.edPort.Location = new System.Drawing.Point(110, 3);
			this.edPort.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
			this.edPort.Name = "edPort";
			this.edPort.Size = new System.Drawing.Size(110, 20);
			this.edPort.TabIndex = 1;
			// 
			// lbPort
			// 
			this.lbPort.AutoSize = true;
			this.lbPort.Location = new System.Drawing.Point(3, 5);
			this.lbPort.Name = "lbPort";
			this.lbPort.Size = new System.Drawing.Size(29, 13);
			this.lbPort.TabIndex = 0;
			this.lbPort.Text = "Port:";
			// 
			// edWarning
			// 
			this.edWarning.Location = new System.Drawing.Point(110, 154);
			this.edWarning.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
			this.edWarning.Name = "edWarning";
			this.edWarning.Size = new System.Drawing.Size(110, 20);
			this.edWarning.TabIndex = 9;
			// 
			// cbWarning
			// 
			this.cbWarning.AutoSize = true;
			this.cbWarning.Location = new System.Drawing.Point(6, 135);
			this.cbWarning.Name = "cbWarning";
			this.cbWarning.Size = new System.Drawing.Size(213, 17);
			this.cbWarning.TabIndex = 8;
			this.cbWarning.Text = "Warning, if response time exceeds (ms):";
			this.cbWarning.UseVisualStyleBackColor = true;
			this.cbWarning.CheckedChanged += new System.EventHandler(this.cbWarning_CheckedChanged);
			// 
			// edCheckDelay
			// 
			this.edCheckDelay.Location = new System.Drawing.Point(110, 111);
			this.edCheckDelay.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
			this.edCheckDelay.Name = "edCheckDelay";
			this.edCheckDelay.Size = new System.Drawing.Size(110, 20);
			this.edCheckDelay.TabIndex = 7;
			// 
			// lbCheckDelay
			// 
			this.lbCheckDelay.AutoSize = true;
			this.lbCheckDelay.Location = new System.Drawing.Point(3, 95);
			this.lbCheckDelay.Name = "lbCheckDelay";
			this.lbCheckDelay.Size = new System.Drawing.Size(159, 13);
			this.lbCheckDelay.TabIndex = 6;
			this.lbCheckDelay.Text = "Delay between the checks (ms):";
			// 
			// edCheckCount
			// 
			this.edCheckCount.Location = new System.Drawing.Point(110, 70);
			this.edCheckCount.Name = "edCheckCount";
			this.edCheckCount.Size = new System.Drawing.Size(110, 20);
			this.edCheckCount.TabIndex = 5;
			// 
			// lbCheckCount
			// 
			this.lbCheckCount.AutoSize = true;
			this.lbCheckCount.Location = new System.Drawing.Point(3, 54);
			this.lbCheckCount.Name = "lbCheckCount";
			this.lbCheckCount.Size = new System.Drawing.Size(281, 13);
			this.lbCheckCount.TabIndex = 4;
			this.lbCheckCount.Text = "Number of check runs before state is changed to inactive:";
			// 
			// edTimeout
			// 
			this.edTimeout.Location = new System.Drawing.Point(110, 29);
			this.edTimeout.Name = "edTimeout";
			this.edTimeout.Size = new System.Drawing.Size(110, 20);
			this.edTimeout.TabIndex = 3;
			// 
			// lbTimeout
			// 
			this.lbTimeout.AutoSize = true;
			this.lbTimeout.Location = new System.Drawing.Point(3, 31);
			this.lbTimeout.Name = "lbTimeout";
			this.lbTimeout.Size = new System.Drawing.Size(74, 13);
			this.lbTimeout.TabIndex = 2;
			this.lbTimeout.Text = "Timeout (sec):";
			// 
			// SocketPluginEditor
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.edCheckDelay);
			this.Controls.Add(this.lbCheckDelay);
			this.Controls.Add(this.edCheckCount);
			this.Controls.Add(this.lbCheckCount);
			this.Controls.Add(this.edTimeout);
			this.Controls.Add(this.lbTimeout);
			this.Controls.Add(this.edWarning);
			this.Controls.Add(this.cbWarning);
			this.Controls.Add(this.edPort);
			this.Controls.Add(this.lbPort);
			this.Name = "SocketPluginEditor";
			this.Size = new System.Drawing.Size(343, 184);
			((System.ComponentModel.ISupportInitialize)(this.edPort)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.edWarning)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.edCheckDelay)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.edCheckCount)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.edTimeout)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.NumericUpDown edPort;
		private System.Windows.Forms.Label lbPort;
		private System.Windows.Forms.NumericUpDown edWarning;
		private System.Windows.Forms.CheckBox cbWarning;
		private System.Windows.Forms.NumericUpDown edCheckDelay;
		private System.Windows.Forms.Label lbCheckDelay;
		private System.Windows.Forms.NumericUpDown edCheckCount;
		private System.Windows.Forms.Label lbCheckCount;
		private System.Windows.Forms.NumericUpDown edTimeout;
		private System.Windows.Forms.Label lbTimeout;
	}
}
