namespace Sysavik.NetViewer.Plugins.ICMP
{
  partial class MultiPingPluginEditor
  {
    /// <summary> 
    /// Обязательная переменная конструктора.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    private System.Windows.Forms.CheckBox cbWarning;
    private System.Windows.Forms.NumericUpDown edWarning;
    private System.Windows.Forms.NumericUpDown edDelay;
    private System.Windows.Forms.Label lbDelay;
    private System.Windows.Forms.NumericUpDown edCount;
    private System.Windows.Forms.Label lbCount;
    private System.Windows.Forms.NumericUpDown edTimeout;
    private System.Windows.Forms.Label lbTimeout;

    /// <summary> 
    /// Освободить все используемые ресурсы.
    /// </summary>
    /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
    protected override void Dispose( bool disposing )
    {
      if ( disposing && ( components != null ) )
      {
        components.Dispose();
      }
      base.Dispose( disposing );
    }

    #region Код, автоматически созданный конструктором компонентов

    /// <summary> 
    /// Требуемый метод для поддержки конструктора — не изменяйте 
    /// содержимое этого метода с помощью редактора кода.
    /// </summary>
    private void InitializeComponent()
    {
      this.cbWarning = new System.Windows.Forms.CheckBox();
      this.edWarning = new System.Windows.Forms.NumericUpDown();
      this.edDelay = new System.Windows.Forms.NumericUpDown();
      this.lbDelay = new System.Windows.Forms.Label();
      this.edCount = new System.Windows.Forms.NumericUpDown();
      this.lbCount = new System.Windows.Forms.Label();
      this.edTimeout = new System.Windows.Forms.NumericUpDown();
      this.lbTimeout = new System.Windows.Forms.Label();
      ( (System.ComponentModel.ISupportInitialize)( this.edWarning ) ).BeginInit();
      ( (System.ComponentModel.ISupportInitialize)( this.edDelay ) ).BeginInit();
      ( (System.ComponentModel.ISupportInitialize)( this.edCount ) ).BeginInit();
      ( (System.ComponentModel.ISupportInitialize)( this.edTimeout ) ).BeginInit();
      this.SuspendLayout();
      // 
      // cbWarning
      // 
      this.cbWarning.AutoSize = true;
      this.cbWarning.Location = new System.Drawing.Point( 6, 119 );
      this.cbWarning.Name = "cbWarning";
      this.cbWarning.Size = new System.Drawing.Size( 255, 17 );
      this.cbWarning.TabIndex = 6;
      this.cbWarning.Text = "Warning, if average response time exceeds (ms):";
      this.cbWarning.UseVisualStyleBackColor = true;
      this.cbWarning.CheckedChanged += new System.EventHandler( this.cbWarning_CheckedChanged );
      // 
      // edWarning
      // 
      this.edWarning.Location = new System.Drawing.Point( 110, 139 );
      this.edWarning.Maximum = new decimal( new int[] {
            30000,
            0,
            0,
            0} );
      this.edWarning.Name = "edWarning";
      this.edWarning.Size = new System.Drawing.Size( 110, 20 );
      this.edWarning.TabIndex = 7;
      // 
      // edDelay
      // 
      this.edDelay.Location = new System.Drawing.Point( 110, 90 );
      this.edDelay.Maximum = new decimal( new int[] {
            30000,
            0,
            0,
            0} );
      this.edDelay.Name = "edDelay";
      this.edDelay.Size = new System.Drawing.Size( 110, 20 );
      this.edDelay.TabIndex = 5;
      // 
      // lbDelay
      // 
      this.lbDelay.AutoSize = true;
      this.lbDelay.Location = new System.Drawing.Point( 3, 74 );
      this.lbDelay.Name = "lbDelay";
      this.lbDelay.Size = new System.Drawing.Size( 146, 13 );
      this.lbDelay.TabIndex = 4;
      this.lbDelay.Text = "Delay between requests (ms):";
      // 
      // edCount
      // 
      this.edCount.Location = new System.Drawing.Point( 110, 47 );
      this.edCount.Name = "edCount";
      this.edCount.Size = new System.Drawing.Size( 110, 20 );
      this.edCount.TabIndex = 3;
      // 
      // lbCount
      // 
      this.lbCount.AutoSize = true;
      this.lbCount.Location = new System.Drawing.Point( 3, 31 );
      this.lbCount.Name = "lbCount";
      this.lbCount.Size = new System.Drawing.Size( 102, 13 );
      this.lbCount.TabIndex = 2;
      this.lbCount.Text = "Number of requests:";
      // 
      // edTimeout
      // 
      this.edTimeout.Location = new System.Drawing.Point( 110, 3 );
      this.edTimeout.Name = "edTimeout";
      this.edTimeout.Size = new System.Drawing.Size( 110, 20 );
      this.edTimeout.TabIndex = 1;
      // 
      // lbTimeout
      // 
      this.lbTimeout.AutoSize = true;
      this.lbTimeout.Location = new System.Drawing.Point( 3, 5 );
      this.lbTimeout.Name = "lbTimeout";
      this.lbTimeout.Size = new System.Drawing.Size( 94, 13 );
      this.lbTimeout.TabIndex = 0;
      this.lbTimeout.Text = "Ping timeout (sec):";
      // 
      // MultiPingPluginEditor
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add( this.edDelay );
      this.Controls.Add( this.lbDelay );
      this.Controls.Add( this.edCount );
      this.Controls.Add( this.lbCount );
      this.Controls.Add( this.edTimeout );
      this.Controls.Add( this.lbTimeout );
      this.Controls.Add( this.edWarning );
      this.Controls.Add( this.cbWarning );
      this.Name = "MultiPingPluginEditor";
      this.Size = new System.Drawing.Size( 441, 163 );
      ( (System.ComponentModel.ISupportInitialize)( this.edWarning ) ).EndInit();
      ( (System.ComponentModel.ISupportInitialize)( this.edDelay ) ).EndInit();
      ( (System.ComponentModel.ISupportInitialize)( this.edCount ) ).EndInit();
      ( (System.ComponentModel.ISupportInitialize)( this.edTimeout ) ).EndInit();
      this.ResumeLayout( false );
      this.PerformLayout();

    }

    #endregion
  }
}
