namespace Sysavik.NetViewer.Plugins.WMI
{
    partial class WmiPluginEditor
    {
        /// <summary> 
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором компонентов

        /// <summary> 
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            this.lbQuery = new System.Windows.Forms.Label();
            this.edQuery = new System.Windows.Forms.TextBox();
            this.edWarningMax = new System.Windows.Forms.NumericUpDown();
            this.lbWarningMax = new System.Windows.Forms.Label();
            this.edWarningMin = new System.Windows.Forms.NumericUpDown();
            this.cbWarning = new System.Windows.Forms.CheckBox();
            this.edInactiveMax = new System.Windows.Forms.NumericUpDown();
            this.lbInactiveMax = new System.Windows.Forms.Label();
            this.edInactiveMin = new System.Windows.Forms.NumericUpDown();
            this.cbInactive = new System.Windows.Forms.CheckBox();
            this.lbNamespace = new System.Windows.Forms.Label();
            this.edNamespace = new System.Windows.Forms.ComboBox();
            this.btWmiBrowser = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.edWarningMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edWarningMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edInactiveMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edInactiveMin)).BeginInit();
            this.SuspendLayout();
            // 
            // lbQuery
            // 
            this.lbQuery.AutoSize = true;
            this.lbQuery.Location = new System.Drawing.Point(4, 30);
            this.lbQuery.Name = "lbQuery";
            this.lbQuery.Size = new System.Drawing.Size(38, 13);
            this.lbQuery.TabIndex = 0;
            this.lbQuery.Text = "Query:";
            // 
            // edQuery
            // 
            this.edQuery.AcceptsReturn = true;
            this.edQuery.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.edQuery.Location = new System.Drawing.Point(5, 46);
            this.edQuery.Multiline = true;
            this.edQuery.Name = "edQuery";
            this.edQuery.Size = new System.Drawing.Size(432, 58);
            this.edQuery.TabIndex = 1;
            this.edQuery.KeyDown += new System.Windows.Forms.KeyEventHandler(this.edQuery_KeyDown);
            // 
            // edWarningMax
            // 
            this.edWarningMax.Enabled = false;
            this.edWarningMax.Location = new System.Drawing.Point(265, 175);
            this.edWarningMax.Maximum = new decimal(new int[] {
            -727379968,
            232,
            0,
            0});
            this.edWarningMax.Minimum = new decimal(new int[] {
            -727379968,
            232,
            0,
            -2147483648});
            this.edWarningMax.Name = "edWarningMax";
            this.edWarningMax.Size = new System.Drawing.Size(110, 20);
            this.edWarningMax.TabIndex = 21;
            // 
            // lbWarningMax
            // 
            this.lbWarningMax.AutoSize = true;
            this.lbWarningMax.Enabled = false;
            this.lbWarningMax.Location = new System.Drawing.Point(240, 177);
            this.lbWarningMax.Name = "lbWarningMax";
            this.lbWarningMax.Size = new System.Drawing.Size(19, 13);
            this.lbWarningMax.TabIndex = 20;
            this.lbWarningMax.Text = "to:";
            // 
            // edWarningMin
            // 
            this.edWarningMin.Enabled = false;
            this.edWarningMin.Location = new System.Drawing.Point(118, 175);
            this.edWarningMin.Maximum = new decimal(new int[] {
            -727379968,
            232,
            0,
            0});
            this.edWarningMin.Minimum = new decimal(new int[] {
            -727379968,
            232,
            0,
            -2147483648});
            this.edWarningMin.Name = "edWarningMin";
            this.edWarningMin.Size = new System.Drawing.Size(110, 20);
            this.edWarningMin.TabIndex = 19;
            // 
            // cbWarning
            // 
            this.cbWarning.AutoSize = true;
            this.cbWarning.Location = new System.Drawing.Point(7, 156);
            this.cbWarning.Name = "cbWarning";
            this.cbWarning.Size = new System.Drawing.Size(152, 17);
            this.cbWarning.TabIndex = 18;
            this.cbWarning.Text = "Warning, if any value from:";
            this.cbWarning.UseVisualStyleBackColor = true;
            this.cbWarning.CheckedChanged += new System.EventHandler(this.cbWarning_CheckedChanged);
            // 
            // edInactiveMax
            // 
            this.edInactiveMax.Enabled = false;
            this.edInactiveMax.Location = new System.Drawing.Point(265, 131);
            this.edInactiveMax.Maximum = new decimal(new int[] {
            -727379968,
            232,
            0,
            0});
            this.edInactiveMax.Minimum = new decimal(new int[] {
            -727379968,
            232,
            0,
            -2147483648});
            this.edInactiveMax.Name = "edInactiveMax";
            this.edInactiveMax.Size = new System.Drawing.Size(110, 20);
            this.edInactiveMax.TabIndex = 25;
            // 
            // lbInactiveMax
            // 
            this.lbInactiveMax.AutoSize = true;
            this.lbInactiveMax.Enabled = false;
            this.lbInactiveMax.Location = new System.Drawing.Point(240, 133);
            this.lbInactiveMax.Name = "lbInactiveMax";
            this.lbInactiveMax.Size = new System.Drawing.Size(19, 13);
            this.lbInactiveMax.TabIndex = 24;
            this.lbInactiveMax.Text = "to:";
            // 
            // edInactiveMin
            // 
            this.edInactiveMin.Enabled = false;
            this.edInactiveMin.Location = new System.Drawing.Point(118, 131);
            this.edInactiveMin.Maximum = new decimal(new int[] {
            -727379968,
            232,
            0,
            0});
            this.edInactiveMin.Minimum = new decimal(new int[] {
            -727379968,
            232,
            0,
            -2147483648});
            this.edInactiveMin.Name = "edInactiveMin";
            this.edInactiveMin.Size = new System.Drawing.Size(110, 20);
            this.edInactiveMin.TabIndex = 23;
            // 
            // cbInactive
            // 
            this.cbInactive.AutoSize = true;
            this.cbInactive.Location = new System.Drawing.Point(7, 112);
            this.cbInactive.Name = "cbInactive";
            this.cbInactive.Size = new System.Drawing.Size(150, 17);
            this.cbInactive.TabIndex = 22;
            this.cbInactive.Text = "Inactive, if any value from:";
            this.cbInactive.UseVisualStyleBackColor = true;
            this.cbInactive.CheckedChanged += new System.EventHandler(this.cbInactive_CheckedChanged);
            // 
            // lbNamespace
            // 
            this.lbNamespace.AutoSize = true;
            this.lbNamespace.Location = new System.Drawing.Point(4, 7);
            this.lbNamespace.Name = "lbNamespace";
            this.lbNamespace.Size = new System.Drawing.Size(67, 13);
            this.lbNamespace.TabIndex = 26;
            this.lbNamespace.Text = "Namespace:";
            // 
            // edNamespace
            // 
            this.edNamespace.FormattingEnabled = true;
            this.edNamespace.Items.AddRange(new object[] {
            "root\\Default",
            "root\\CIMv2",
            "root\\Security",
            "root\\WMI"});
            this.edNamespace.Location = new System.Drawing.Point(118, 4);
            this.edNamespace.Name = "edNamespace";
            this.edNamespace.Size = new System.Drawing.Size(249, 21);
            this.edNamespace.TabIndex = 27;
            // 
            // btWmiBrowser
            // 
            this.btWmiBrowser.Location = new System.Drawing.Point(373, 2);
            this.btWmiBrowser.Name = "btWmiBrowser";
            this.btWmiBrowser.Size = new System.Drawing.Size(27, 23);
            this.btWmiBrowser.TabIndex = 28;
            this.btWmiBrowser.Text = "...";
            this.btWmiBrowser.UseVisualStyleBackColor = true;
            this.btWmiBrowser.Click += new System.EventHandler(this.btWmiBrowser_Click);
            // 
            // WmiPluginEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btWmiBrowser);
            this.Controls.Add(this.edNamespace);
            this.Controls.Add(this.lbNamespace);
            this.Controls.Add(this.edInactiveMax);
            this.Controls.Add(this.lbInactiveMax);
            this.Controls.Add(this.edInactiveMin);
            this.Controls.Add(this.cbInactive);
            this.Controls.Add(this.edWarningMax);
            this.Controls.Add(this.lbWarningMax);
            this.Controls.Add(this.edWarningMin);
            this.Controls.Add(this.cbWarning);
            this.Controls.Add(this.edQuery);
            this.Controls.Add(this.lbQuery);
            this.Name = "WmiPluginEditor";
            this.Size = new System.Drawing.Size(441, 199);
            ((System.ComponentModel.ISupportInitialize)(this.edWarningMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edWarningMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edInactiveMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edInactiveMin)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lbQuery;
        private System.Windows.Forms.TextBox edQuery;
        private System.Windows.Forms.NumericUpDown edWarningMax;
        private System.Windows.Forms.Label lbWarningMax;
        private System.Windows.Forms.NumericUpDown edWarningMin;
        private System.Windows.Forms.CheckBox cbWarning;
        private System.Windows.Forms.NumericUpDown edInactiveMax;
        private System.Windows.Forms.Label lbInactiveMax;
        private System.Windows.Forms.NumericUpDown edInactiveMin;
        private System.Windows.Forms.CheckBox cbInactive;
        private System.Windows.Forms.Label lbNamespace;
        private System.Windows.Forms.ComboBox edNamespace;
        private System.Windows.Forms.Button btWmiBrowser;
    }
}
