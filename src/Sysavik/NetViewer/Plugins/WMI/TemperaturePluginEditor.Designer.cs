namespace Sysavik.NetViewer.Plugins.WMI
{
    partial class TemperaturePluginEditor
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
            this.edWarningValue = new System.Windows.Forms.NumericUpDown();
            this.cbWarning = new System.Windows.Forms.CheckBox();
            this.edInactiveValue = new System.Windows.Forms.NumericUpDown();
            this.cbInactive = new System.Windows.Forms.CheckBox();
            this.lbDegrees = new System.Windows.Forms.Label();
            this.rbCelsius = new System.Windows.Forms.RadioButton();
            this.rbFahrenheit = new System.Windows.Forms.RadioButton();
            ((System.ComponentModel.ISupportInitialize)(this.edWarningValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edInactiveValue)).BeginInit();
            this.SuspendLayout();
            // 
            // edWarningValue
            // 
            this.edWarningValue.Enabled = false;
            this.edWarningValue.Location = new System.Drawing.Point(110, 112);
            this.edWarningValue.Maximum = new decimal(new int[] {
            -727379968,
            232,
            0,
            0});
            this.edWarningValue.Minimum = new decimal(new int[] {
            -727379968,
            232,
            0,
            -2147483648});
            this.edWarningValue.Name = "edWarningValue";
            this.edWarningValue.Size = new System.Drawing.Size(110, 20);
            this.edWarningValue.TabIndex = 19;
            // 
            // cbWarning
            // 
            this.cbWarning.AutoSize = true;
            this.cbWarning.Location = new System.Drawing.Point(7, 93);
            this.cbWarning.Name = "cbWarning";
            this.cbWarning.Size = new System.Drawing.Size(206, 17);
            this.cbWarning.TabIndex = 18;
            this.cbWarning.Text = "Warning, if any value is more or equal:";
            this.cbWarning.UseVisualStyleBackColor = true;
            this.cbWarning.CheckedChanged += new System.EventHandler(this.cbWarning_CheckedChanged);
            // 
            // edInactiveValue
            // 
            this.edInactiveValue.Enabled = false;
            this.edInactiveValue.Location = new System.Drawing.Point(110, 68);
            this.edInactiveValue.Maximum = new decimal(new int[] {
            -727379968,
            232,
            0,
            0});
            this.edInactiveValue.Minimum = new decimal(new int[] {
            -727379968,
            232,
            0,
            -2147483648});
            this.edInactiveValue.Name = "edInactiveValue";
            this.edInactiveValue.Size = new System.Drawing.Size(110, 20);
            this.edInactiveValue.TabIndex = 23;
            // 
            // cbInactive
            // 
            this.cbInactive.AutoSize = true;
            this.cbInactive.Location = new System.Drawing.Point(7, 49);
            this.cbInactive.Name = "cbInactive";
            this.cbInactive.Size = new System.Drawing.Size(204, 17);
            this.cbInactive.TabIndex = 22;
            this.cbInactive.Text = "Inactive, if any value is more or equal:";
            this.cbInactive.UseVisualStyleBackColor = true;
            this.cbInactive.CheckedChanged += new System.EventHandler(this.cbInactive_CheckedChanged);
            // 
            // lbDegrees
            // 
            this.lbDegrees.AutoSize = true;
            this.lbDegrees.Location = new System.Drawing.Point(4, 4);
            this.lbDegrees.Name = "lbDegrees";
            this.lbDegrees.Size = new System.Drawing.Size(74, 13);
            this.lbDegrees.TabIndex = 24;
            this.lbDegrees.Text = "Show value in";
            // 
            // rbCelsius
            // 
            this.rbCelsius.AutoSize = true;
            this.rbCelsius.Location = new System.Drawing.Point(7, 20);
            this.rbCelsius.Name = "rbCelsius";
            this.rbCelsius.Size = new System.Drawing.Size(58, 17);
            this.rbCelsius.TabIndex = 25;
            this.rbCelsius.TabStop = true;
            this.rbCelsius.Text = "Celsius";
            this.rbCelsius.UseVisualStyleBackColor = true;
            // 
            // rbFahrenheit
            // 
            this.rbFahrenheit.AutoSize = true;
            this.rbFahrenheit.Location = new System.Drawing.Point(109, 20);
            this.rbFahrenheit.Name = "rbFahrenheit";
            this.rbFahrenheit.Size = new System.Drawing.Size(75, 17);
            this.rbFahrenheit.TabIndex = 26;
            this.rbFahrenheit.TabStop = true;
            this.rbFahrenheit.Text = "Fahrenheit";
            this.rbFahrenheit.UseVisualStyleBackColor = true;
            // 
            // TemperaturePluginEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.rbFahrenheit);
            this.Controls.Add(this.rbCelsius);
            this.Controls.Add(this.lbDegrees);
            this.Controls.Add(this.edInactiveValue);
            this.Controls.Add(this.cbInactive);
            this.Controls.Add(this.edWarningValue);
            this.Controls.Add(this.cbWarning);
            this.Name = "TemperaturePluginEditor";
            this.Size = new System.Drawing.Size(441, 141);
            ((System.ComponentModel.ISupportInitialize)(this.edWarningValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edInactiveValue)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.NumericUpDown edWarningValue;
        private System.Windows.Forms.CheckBox cbWarning;
        private System.Windows.Forms.NumericUpDown edInactiveValue;
        private System.Windows.Forms.CheckBox cbInactive;
        private System.Windows.Forms.Label lbDegrees;
        private System.Windows.Forms.RadioButton rbCelsius;
        private System.Windows.Forms.RadioButton rbFahrenheit;
    }
}
