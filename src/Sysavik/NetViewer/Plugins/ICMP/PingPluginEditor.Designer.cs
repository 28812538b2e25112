namespace Sysavik.NetViewer.Plugins.ICMP
{
    partial class PingPluginEditor
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.cbWarning = new System.Windows.Forms.CheckBox();
            this.edWarning = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.edWarning)).BeginInit();
            this.SuspendLayout();
            // 
            // cbWarning
            // 
            this.cbWarning.AutoSize = true;
            this.cbWarning.Location = new System.Drawing.Point(6, 3);
            this.cbWarning.Name = "cbWarning";
            this.cbWarning.Size = new System.Drawing.Size(213, 17);
            this.cbWarning.TabIndex = 0;
            this.cbWarning.Text = "Warning, if response time exceeds (ms):";
            this.cbWarning.UseVisualStyleBackColor = true;
            this.cbWarning.CheckedChanged += new System.EventHandler(this.cbWarning_CheckedChanged);
            // 
            // edWarning
            // 
            this.edWarning.Location = new System.Drawing.Point(110, 26);
            this.edWarning.Maximum = new decimal(new int[] {
            30000,
            0,
            0,
            0});
            this.edWarning.Name = "edWarning";
            this.edWarning.Size = new System.Drawing.Size(110, 20);
            this.edWarning.TabIndex = 1;
            // 
            // PingPluginEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.edWarning);
            this.Controls.Add(this.cbWarning);
            this.Name = "PingPluginEditor";
            this.Size = new System.Drawing.Size(441, 50);
            ((System.ComponentModel.ISupportInitialize)(this.edWarning)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckBox cbWarning;
        private System.Windows.Forms.NumericUpDown edWarning;
    }
}
