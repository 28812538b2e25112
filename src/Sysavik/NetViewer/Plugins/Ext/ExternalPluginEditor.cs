/*
 * Windows Forms page that edits an ExternalOptions object. Init copies the options into the
 * controls, and Apply copies the edited values back with text trimmed. Each of the three
 * checkboxes enables its own group of inputs through UpdateState. The file button picks a program
 * and stores its path relative to the application folder when it lies inside it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using Sysavik.NetViewer.Plugins.API;

namespace Sysavik.NetViewer.Plugins.Ext
{
  public class ExternalPluginEditor : UserControl, IPluginEditor 
  {

    private System.ComponentModel.IContainer components = null;
    private Label lbFile;
    private TextBox edFile;
    private TextBox edArguments;
    private Label lbArguments;
    private CheckBox cbInactiveByExitCode;
    private NumericUpDown edInactiveMinExitCode;
    private Label lbInactiveMaxExitCode;
    private NumericUpDown edInactiveMaxExitCode;
    private CheckBox cbExtractValue;
    private Label lbValuePrefix;
    private TextBox edValuePrefix;
    private NumericUpDown edWarningMaxValue;
    private Label lbWarningMaxValue;
    private NumericUpDown edWarningMinValue;
    private CheckBox cbWarningByValue;
    private Button btFile;
    private Label lbEncoding;
    private ComboBox edEncoding;

    public ExternalPluginEditor() 
    {
      InitializeComponent();
    }

    /// <summary>
    /// Call Init before Apply, because Init sets the numeric ranges that Apply's casts depend on.
    /// </summary>
    public void Init(ScannerOptions options)
    {
      ExternalOptions o = (ExternalOptions)options;

      edFile.Text = o.File;
      edArguments.Text = o.Arguments;
      cbInactiveByExitCode.Checked = o.InactiveByExitCode;
      // The range is widened before Value is set, because NumericUpDown throws
      // ArgumentOutOfRangeException when Value falls outside Minimum..Maximum. A stored exit code
      // of -1 would fail against the default range of 0..100.
      edInactiveMinExitCode.Minimum = Int32.MinValue;
      edInactiveMinExitCode.Maximum = Int32.MaxValue;
      edInactiveMinExitCode.Value = o.InactiveMinExitCode;
      edInactiveMaxExitCode.Minimum = Int32.MinValue;
      edInactiveMaxExitCode.Maximum = Int32.MaxValue;
      edInactiveMaxExitCode.Value = o.InactiveMaxExitCode;
      cbExtractValue.Checked = o.ExtractValue;
      edValuePrefix.Text = o.ValuePrefix;
      edEncoding.Text = o.Encoding;
      cbWarningByValue.Checked = o.WarningByValue;
      // The Int64 limits fit in decimal, so the warning fields can hold any stored long.
      edWarningMinValue.Minimum = Int64.MinValue;
      edWarningMinValue.Maximum = Int64.MaxValue;
      edWarningMinValue.Value = o.WarningMinValue;
      edWarningMaxValue.Minimum = Int64.MinValue;
      edWarningMaxValue.Maximum = Int64.MaxValue;
      edWarningMaxValue.Value = o.WarningMaxValue;

      // The wizard hides the warning row and cuts the height back to just below the encoding box.
      // With the designer layout the warning row ends at 188+20=208 and the encoding box at
      // 145+21=166, so a height of 210 becomes 210-208+166=168.
      if (options.IsWizard) {
        cbWarningByValue.Visible = false;
        edWarningMaxValue.Visible = false;
        edWarningMinValue.Visible = false;
        lbWarningMaxValue.Visible = false;
        Height = Height - edWarningMinValue.Bottom + edEncoding.Bottom;
      }

      // UpdateState is called directly because setting Checked raises CheckedChanged only when the
      // value actually changes.
      UpdateState();
    }

    public void Apply(ScannerOptions options)
    {
      ExternalOptions o = (ExternalOptions)options;

      // The numeric casts stay within range because Init bounded each control to the limits of its
      // target type. Values of disabled groups are still copied.
      o.File = edFile.Text.Trim();
      o.Arguments = edArguments.Text.Trim();
      o.InactiveByExitCode = cbInactiveByExitCode.Checked;
      o.InactiveMinExitCode = (Int32)edInactiveMinExitCode.Value;
      o.InactiveMaxExitCode = (Int32)edInactiveMaxExitCode.Value;
      o.ExtractValue = cbExtractValue.Checked;
      o.ValuePrefix = edValuePrefix.Text.Trim();
      o.Encoding = edEncoding.Text.Trim();
      o.WarningByValue = cbWarningByValue.Checked;
      o.WarningMinValue = (Int64)edWarningMinValue.Value;
      o.WarningMaxValue = (Int64)edWarningMaxValue.Value;
    }

    /// <summary>
    /// A relative path in the box is resolved against the executable's folder so the dialog opens
    /// at the current file. A chosen file inside that folder is stored relative to it.
    /// </summary>
    private void btFile_Click(object sender, EventArgs e)
    {
      string sFileName = edFile.Text;
      string sBaseDir = System.IO.Path.GetDirectoryName(Application.ExecutablePath);

      using (OpenFileDialog dialog = new OpenFileDialog())
      {
        dialog.CheckFileExists = true;
        dialog.Filter = "Executable Files (*.exe; *.bat; *.cmd)|*.exe;*.bat;*.cmd|All Files (*.*)|*.*";
        dialog.Multiselect = false;
        dialog.Title = "Choose File";
        dialog.RestoreDirectory = true;
        dialog.DefaultExt = "*.exe";
        if (!string.IsNullOrEmpty(sFileName)) {
          // GetFullFileName expands environment variables. Path.Combine returns an absolute file
          // name unchanged.
          string fullName = ExternalPluginUtils.GetFullFileName(sBaseDir, sFileName);
          dialog.InitialDirectory = System.IO.Path.GetDirectoryName(fullName);
          dialog.FileName = fullName;
        }
        else if (!string.IsNullOrEmpty(sBaseDir)) {
          dialog.InitialDirectory = sBaseDir;
        }

        if (dialog.ShowDialog(this) == DialogResult.OK) {
          sFileName = ExternalPluginUtils.GetRelationFileName(sBaseDir, dialog.FileName);
          edFile.Text = sFileName;
        }
      }
    }

    /// <summary>
    /// Each checkbox handler refreshes the enabled states and then moves focus to the first field
    /// of its group, but only when that field is enabled and not hidden by wizard mode.
    /// </summary>
    private void cbInactiveByExitCode_CheckedChanged(object sender, EventArgs e)
    {
      UpdateState();

      if (edInactiveMinExitCode.Enabled && edInactiveMinExitCode.Visible) {
        edInactiveMinExitCode.Focus();
      }
    }

    private void cbExtractValue_CheckedChanged(object sender, EventArgs e)
    {
      UpdateState();

      if (edValuePrefix.Enabled && edValuePrefix.Visible) {
        edValuePrefix.Focus();
      }
    }

    private void cbWarningByValue_CheckedChanged(object sender, EventArgs e)
    {
      UpdateState();

      if (edWarningMinValue.Enabled && edWarningMinValue.Visible) {
        edWarningMinValue.Focus();
      }
    }

    /// <summary>
    /// Each group of inputs is enabled only while its checkbox is checked. Disabling a control does
    /// not clear its value.
    /// </summary>
    private void UpdateState()
    {
      edInactiveMinExitCode.Enabled = cbInactiveByExitCode.Checked;
      lbInactiveMaxExitCode.Enabled = cbInactiveByExitCode.Checked;
      edInactiveMaxExitCode.Enabled = cbInactiveByExitCode.Checked;

      lbValuePrefix.Enabled = cbExtractValue.Checked;
      edValuePrefix.Enabled = cbExtractValue.Checked;
      edEncoding.Enabled = cbExtractValue.Checked;

      edWarningMinValue.Enabled = cbWarningByValue.Checked;
      lbWarningMaxValue.Enabled = cbWarningByValue.Checked;
      edWarningMaxValue.Enabled = cbWarningByValue.Checked;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null)) {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Sets up the designer layout and connects the three checkbox handlers and the file button
    /// click.
    /// </summary>
    private void InitializeComponent()
    {
      this.lbFile = new System.Windows.Forms.Label();
      this.edFile = new System.Windows.Forms.TextBox();
      this.edArguments = new System.Windows.Forms.TextBox();
      this.lbArguments = new System.Windows.Forms.Label();
      this.cbInactiveByExitCode = new System.Windows.Forms.CheckBox();
      this.edInactiveMinExitCode = new System.Windows.Forms.NumericUpDown();
      this.lbInactiveMaxExitCode = new System.Windows.Forms.Label();
      this.edInactiveMaxExitCode = new System.Windows.Forms.NumericUpDown();
      this.cbExtractValue = new System.Windows.Forms.CheckBox();
      this.lbValuePrefix = new System.Windows.Forms.Label();
      this.edValuePrefix = new System.Windows.Forms.TextBox();
      this.edWarningMaxValue = new System.Windows.Forms.NumericUpDown();
      this.lbWarningMaxValue = new System.Windows.Forms.Label();
      this.edWarningMinValue = new System.Windows.Forms.NumericUpDown();
      this.cbWarningByValue = new System.Windows.Forms.CheckBox();
      this.btFile = new System.Windows.Forms.Button();
      this.lbEncoding = new System.Windows.Forms.Label();
      this.edEncoding = new System.Windows.Forms.ComboBox();
      ((System.ComponentModel.ISupportInitialize)(this.edInactiveMinExitCode)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.edInactiveMaxExitCode)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.edWarningMaxValue)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.edWarningMinValue)).BeginInit();
      this.SuspendLayout();
      // 
      // lbFile
      // 
      this.lbFile.AutoSize = true;
      this.lbFile.Location = new System.Drawing.Point(3, 6);
      this.lbFile.Name = "lbFile";
      this.lbFile.Size = new System.Drawing.Size(26, 13);
      this.lbFile.TabIndex = 0;
      this.lbFile.Text = "File:";
      // 
      // edFile
      // 
      this.edFile.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
      this.edFile.Location = new System.Drawing.Point(118, 3);
      this.edFile.Name = "edFile";
      this.edFile.Size = new System.Drawing.Size(291, 20);
      this.edFile.TabIndex = 1;
      // 
      // edArguments
      // 
      this.edArguments.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
      this.edArguments.Location = new System.Drawing.Point(118, 29);
      this.edArguments.Name = "edArguments";
      this.edArguments.Size = new System.Drawing.Size(320, 20);
      this.edArguments.TabIndex = 4;
      // 
      // lbArguments
      // 
      this.lbArguments.AutoSize = true;
      this.lbArguments.Location = new System.Drawing.Point(3, 32);
      this.lbArguments.Name = "lbArguments";
      this.lbArguments.Size = new System.Drawing.Size(60, 13);
      this.lbArguments.TabIndex = 3;
      this.lbArguments.Text = "Arguments:";
      // 
      // cbInactiveByExitCode
      // 
      this.cbInactiveByExitCode.AutoSize = true;
      this.cbInactiveByExitCode.Location = new System.Drawing.Point(6, 55);
      this.cbInactiveByExitCode.Name = "cbInactiveByExitCode";
      this.cbInactiveByExitCode.Size = new System.Drawing.Size(147, 17);
      this.cbInactiveByExitCode.TabIndex = 5;
      this.cbInactiveByExitCode.Text = "Inactive, if exit code from:";
      this.cbInactiveByExitCode.UseVisualStyleBackColor = true;
      this.cbInactiveByExitCode.CheckedChanged += new System.EventHandler(this.cbInactiveByExitCode_CheckedChanged);
      // 
      // edInactiveMinExitCode
      // 
      this.edInactiveMinExitCode.Location = new System.Drawing.Point(118, 74);
      this.edInactiveMinExitCode.Name = "edInactiveMinExitCode";
      this.edInactiveMinExitCode.Size = new System.Drawing.Size(110, 20);
      this.edInactiveMinExitCode.TabIndex = 6;
      // 
      // lbInactiveMaxExitCode
      // 
      this.lbInactiveMaxExitCode.AutoSize = true;
      this.lbInactiveMaxExitCode.Location = new System.Drawing.Point(240, 76);
      this.lbInactiveMaxExitCode.Name = "lbInactiveMaxExitCode";
      this.lbInactiveMaxExitCode.Size = new System.Drawing.Size(19, 13);
      this.lbInactiveMaxExitCode.TabIndex = 7;
      this.lbInactiveMaxExitCode.Text = "to:";
      // 
      // edInactiveMaxExitCode
      // 
      this.edInactiveMaxExitCode.Location = new System.Drawing.Point(265, 74);
      this.edInactiveMaxExitCode.Maximum = new decimal(new int[] {
            -727379968,
            232,
            0,
            0});
      this.edInactiveMaxExitCode.Minimum = new decimal(new int[] {
            -727379968,
            232,
            0,
            -2147483648});
      this.edInactiveMaxExitCode.Name = "edInactiveMaxExitCode";
      this.edInactiveMaxExitCode.Size = new System.Drawing.Size(110, 20);
      this.edInactiveMaxExitCode.TabIndex = 8;
      // 
      // cbExtractValue
      // 
      this.cbExtractValue.AutoSize = true;
      this.cbExtractValue.Location = new System.Drawing.Point(4, 100);
      this.cbExtractValue.Name = "cbExtractValue";
      this.cbExtractValue.Size = new System.Drawing.Size(175, 17);
      this.cbExtractValue.TabIndex = 9;
      this.cbExtractValue.Text = "Get numeric value from console";
      this.cbExtractValue.UseVisualStyleBackColor = true;
      this.cbExtractValue.CheckedChanged += new System.EventHandler(this.cbExtractValue_CheckedChanged);
      // 
      // lbValuePrefix
      // 
      this.lbValuePrefix.AutoSize = true;
      this.lbValuePrefix.Location = new System.Drawing.Point(21, 122);
      this.lbValuePrefix.Name = "lbValuePrefix";
      this.lbValuePrefix.Size = new System.Drawing.Size(59, 13);
      this.lbValuePrefix.TabIndex = 10;
      this.lbValuePrefix.Text = "Text prefix:";
      // 
      // edValuePrefix
      // 
      this.edValuePrefix.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
      this.edValuePrefix.Location = new System.Drawing.Point(118, 119);
      this.edValuePrefix.Name = "edValuePrefix";
      this.edValuePrefix.Size = new System.Drawing.Size(320, 20);
      this.edValuePrefix.TabIndex = 11;
      // 
      // edWarningMaxValue
      // 
      this.edWarningMaxValue.Location = new System.Drawing.Point(265, 188);
      this.edWarningMaxValue.Name = "edWarningMaxValue";
      this.edWarningMaxValue.Size = new System.Drawing.Size(110, 20);
      this.edWarningMaxValue.TabIndex = 17;
      // 
      // lbWarningMaxValue
      // 
      this.lbWarningMaxValue.AutoSize = true;
      this.lbWarningMaxValue.Location = new System.Drawing.Point(240, 190);
      this.lbWarningMaxValue.Name = "lbWarningMaxValue";
      this.lbWarningMaxValue.Size = new System.Drawing.Size(19, 13);
      this.lbWarningMaxValue.TabIndex = 16;
      this.lbWarningMaxValue.Text = "to:";
      // 
      // edWarningMinValue
      // 
      this.edWarningMinValue.Location = new System.Drawing.Point(118, 188);
      this.edWarningMinValue.Name = "edWarningMinValue";
      this.edWarningMinValue.Size = new System.Drawing.Size(110, 20);
      this.edWarningMinValue.TabIndex = 15;
      // 
      // cbWarningByValue
      // 
      this.cbWarningByValue.AutoSize = true;
      this.cbWarningByValue.Location = new System.Drawing.Point(4, 169);
      this.cbWarningByValue.Name = "cbWarningByValue";
      this.cbWarningByValue.Size = new System.Drawing.Size(132, 17);
      this.cbWarningByValue.TabIndex = 14;
      this.cbWarningByValue.Text = "Warning, if value from:";
      this.cbWarningByValue.UseVisualStyleBackColor = true;
      this.cbWarningByValue.CheckedChanged += new System.EventHandler(this.cbWarningByValue_CheckedChanged);
      // 
      // btFile
      // 
      this.btFile.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
      this.btFile.Image = global::Sysavik.NetViewer.Plugins.Ext.Properties.Resources.open;
      this.btFile.Location = new System.Drawing.Point(411, 1);
      this.btFile.Name = "btFile";
      this.btFile.Size = new System.Drawing.Size(27, 23);
      this.btFile.TabIndex = 2;
      this.btFile.UseVisualStyleBackColor = true;
      this.btFile.Click += new System.EventHandler(this.btFile_Click);
      // 
      // lbEncoding
      // 
      this.lbEncoding.AutoSize = true;
      this.lbEncoding.Location = new System.Drawing.Point(21, 148);
      this.lbEncoding.Name = "lbEncoding";
      this.lbEncoding.Size = new System.Drawing.Size(55, 13);
      this.lbEncoding.TabIndex = 12;
      this.lbEncoding.Text = "Encoding:";
      // 
      // edEncoding
      // 
      this.edEncoding.FormattingEnabled = true;
      this.edEncoding.Items.AddRange(new object[] {
            "CP866",
            "Windows-1251",
            "ASCII",
            "UTF-7",
            "UTF-8",
            "UTF-16",
            "UTF-32"});
      this.edEncoding.Location = new System.Drawing.Point(118, 145);
      this.edEncoding.Name = "edEncoding";
      this.edEncoding.Size = new System.Drawing.Size(110, 21);
      this.edEncoding.TabIndex = 13;
      // 
      // ExternalPluginEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.edEncoding);
      this.Controls.Add(this.lbEncoding);
      this.Controls.Add(this.btFile);
      this.Controls.Add(this.edWarningMaxValue);
      this.Controls.Add(this.lbWarningMaxValue);
      this.Controls.Add(this.edWarningMinValue);
      this.Controls.Add(this.cbWarningByValue);
      this.Controls.Add(this.edValuePrefix);
      this.Controls.Add(this.lbValuePrefix);
      this.Controls.Add(this.cbExtractValue);
      this.Controls.Add(this.edInactiveMaxExitCode);
      this.Controls.Add(this.lbInactiveMaxExitCode);
      this.Controls.Add(this.edInactiveMinExitCode);
      this.Controls.Add(this.cbInactiveByExitCode);
      this.Controls.Add(this.edArguments);
      this.Controls.Add(this.lbArguments);
      this.Controls.Add(this.edFile);
      this.Controls.Add(this.lbFile);
      this.Name = "ExternalPluginEditor";
      this.Size = new System.Drawing.Size(441, 210);
      ((System.ComponentModel.ISupportInitialize)(this.edInactiveMinExitCode)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.edInactiveMaxExitCode)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.edWarningMaxValue)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.edWarningMinValue)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

  }
}
