namespace Sysavik.NetViewer.Plugins.WMI
{
    partial class DriveFreeSpacePluginEditor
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
            this.edWarningValue = new System.Windows.Forms.NumericUpDown();
            this.cbWarning = new System.Windows.Forms.CheckBox();
            this.edInactiveValue = new System.Windows.Forms.NumericUpDown();
            this.cbInactive = new System.Windows.Forms.CheckBox();
            this.cbDrives = new System.Windows.Forms.CheckBox();
            this.edDrives = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.edWarningValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edInactiveValue)).BeginInit();
            this.SuspendLayout();
            // 
            // edWarningValue
            // 
            this.edWarningValue.Enabled = false;
            this.edWarningValue.Location = new System.Drawing.Point(118, 115);
            this.edWarningValue.Maximum = new decimal(new int[] { -727379968, 232, 0, 0 });
            this.edWarningValue.Minimum = new decimal(new int[] { -727379968, 232, 0, -2147483648 });
            this.edWarningValue.Name = "edWarningValue";
            this.edWarningValue.Size = new System.Drawing.Size(110, 20);
            this.edWarningValue.TabIndex = 19;
            // 
            // cbWarning
            // 
            this.cbWarning.AutoSize = true;
            this.cbWarning.Location = new System.Drawing.Point(7, 96);
            this.cbWarning.Name = "cbWarning";
            this.cbWarning.Size = new System.Drawing.Size(225, 17);
            this.cbWarning.TabIndex = 18;
            this.cbWarning.Text = "Warning, if any value is less or equal (Mb):";
            this.cbWarning.UseVisualStyleBackColor = true;
            this.cbWarning.CheckedChanged += new System.EventHandler(this.cbWarning_CheckedChanged);
            // 
            // edInactiveValue
            // 
            this.edInactiveValue.Enabled = false;
            this.edInactiveValue.Location = new System.Drawing.Point(118, 71);
            this.edInactiveValue.Maximum = new decimal(new int[] { -727379968, 232, 0, 0 });
            this.edInactiveValue.Minimum = new decimal(new int[] { -727379968, 232, 0, -2147483648 });
            this.edInactiveValue.Name = "edInactiveValue";
            this.edInactiveValue.Size = new System.Drawing.Size(110, 20);
            this.edInactiveValue.TabIndex = 23;
            // 
            // cbInactive
            // 
            this.cbInactive.AutoSize = true;
            this.cbInactive.Location = new System.Drawing.Point(7, 52);
            this.cbInactive.Name = "cbInactive";
            this.cbInactive.Size = new System.Drawing.Size(223, 17);
            this.cbInactive.TabIndex = 22;
            this.cbInactive.Text = "Inactive, if any value is less or equal (Mb):";
            this.cbInactive.UseVisualStyleBackColor = true;
            this.cbInactive.CheckedChanged += new System.EventHandler(this.cbInactive_CheckedChanged);
            // 
            // cbDrives
            // 
            this.cbDrives.AutoSize = true;
            this.cbDrives.Location = new System.Drawing.Point(7, 3);
            this.cbDrives.Name = "cbDrives";
            this.cbDrives.Size = new System.Drawing.Size(253, 17);
            this.cbDrives.TabIndex = 24;
            this.cbDrives.Text = "Gather information only from the following drives:";
            this.cbDrives.UseVisualStyleBackColor = true;
            this.cbDrives.CheckedChanged += new System.EventHandler(this.cbDrives_CheckedChanged);
            // 
            // edDrives
            // 
            this.edDrives.Enabled = false;
            this.edDrives.Location = new System.Drawing.Point(118, 26);
            this.edDrives.Name = "edDrives";
            this.edDrives.Size = new System.Drawing.Size(320, 20);
            this.edDrives.TabIndex = 25;
            this.edDrives.Text = "C: D:";
            // 
            // DriveFreeSpacePluginEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.edDrives);
            this.Controls.Add(this.cbDrives);
            this.Controls.Add(this.edInactiveValue);
            this.Controls.Add(this.cbInactive);
            this.Controls.Add(this.edWarningValue);
            this.Controls.Add(this.cbWarning);
            this.Name = "DriveFreeSpacePluginEditor";
            this.Size = new System.Drawing.Size(441, 142);
            ((System.ComponentModel.ISupportInitialize)(this.edWarningValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edInactiveValue)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.NumericUpDown edWarningValue;
        private System.Windows.Forms.CheckBox cbWarning;
        private System.Windows.Forms.NumericUpDown edInactiveValue;
        private System.Windows.Forms.CheckBox cbInactive;
        private System.Windows.Forms.CheckBox cbDrives;
        private System.Windows.Forms.TextBox edDrives;
    }
}
