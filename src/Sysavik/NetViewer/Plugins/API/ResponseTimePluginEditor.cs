/*
 * Edits a scanner's response-time warning settings. Init casts the options to ResponseTimeOptions
 * and loads the warning flag and millisecond threshold into a check box and a number box, and
 * Apply writes them back. UpdateState keeps the number box enabled only while the box is checked,
 * both on load and on every toggle. In wizard mode both controls are hidden and the editor
 * collapses to zero height.
 */
using Sysavik.NetViewer;
using System;

namespace Sysavik.NetViewer.Plugins.API
{
    public class ResponseTimePluginEditor : System.Windows.Forms.UserControl, IPluginEditor
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.CheckBox cbWarning;
        private System.Windows.Forms.NumericUpDown edWarning;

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
            this.edWarning.Location = new System.Drawing.Point(118, 26);
            this.edWarning.Maximum = new decimal(new int[] {
            30000,
            0,
            0,
            0});
            this.edWarning.Name = "edWarning";
            this.edWarning.Size = new System.Drawing.Size(110, 20);
            this.edWarning.TabIndex = 1;
            // 
            // ResponseTimePluginEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.edWarning);
            this.Controls.Add(this.cbWarning);
            this.Name = "ResponseTimePluginEditor";
            this.Size = new System.Drawing.Size(441, 50);
            ((System.ComponentModel.ISupportInitialize)(this.edWarning)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public ResponseTimePluginEditor()
        {
            InitializeComponent();
        }

        public void Init(ScannerOptions options)
        {
            ResponseTimeOptions ropt = (ResponseTimeOptions)options;
            cbWarning.Checked = ropt.AllowWarning;
            // The stored threshold must lie within edWarning's range of 0 to 30000, or setting
            // Value throws.
            edWarning.Value = ropt.WarningResponseTimeMs;
            if (options.IsWizard)
            {
                cbWarning.Visible = false;
                edWarning.Visible = false;
                Height = 0;
            }
            UpdateState();
        }

        public void Apply(ScannerOptions options)
        {
            ResponseTimeOptions ropt = (ResponseTimeOptions)options;
            ropt.AllowWarning = cbWarning.Checked;
            ropt.WarningResponseTimeMs = (int)edWarning.Value;
        }

        private void UpdateState()
        {
            edWarning.Enabled = cbWarning.Checked;
        }

        private void cbWarning_CheckedChanged(object sender, EventArgs e)
        {
            UpdateState();
            // Focus moves only when the number box has just been enabled and is shown, so
            // unchecking or wizard mode leaves focus where it is.
            if (edWarning.Enabled && edWarning.Visible)
            {
                edWarning.Focus();
            }
        }
    }

}
