/*
 * Edits the slow-connection warning settings of web-request scanner options through a checkbox and
 * a millisecond field. Init copies the options into the controls and syncs the field's enabled
 * state, and Apply writes both values back. Both cast the given ScannerOptions to
 * WebRequestOptions, so any other options type throws InvalidCastException.
 */
namespace Sysavik.NetViewer.Plugins.Web
{
    using System;
    using System.Windows.Forms;
    using Sysavik.NetViewer.Plugins.API;
    
    /// <summary>
    /// Контрол, описывает контент правой части окна параметров Web-сканировщика.
    /// </summary>
    public class WebRequestPluginEditor : UserControl, IPluginEditor
    {
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Threshold in milliseconds, enabled only while cbWarning is checked.
        /// </summary>
        private System.Windows.Forms.NumericUpDown edWarning;
        private System.Windows.Forms.CheckBox cbWarning;

        /// <summary>
        /// Освобождение ресурсов.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Инициализация компонентов

        private void InitializeComponent()
        {
            this.edWarning     = new System.Windows.Forms.NumericUpDown();
            this.cbWarning     = new System.Windows.Forms.CheckBox();

            ((System.ComponentModel.ISupportInitialize)(this.edWarning)).BeginInit();
            this.SuspendLayout();

            // edWarning
            this.edWarning.Location = new System.Drawing.Point(110, 21);
            this.edWarning.Maximum = new decimal(new int[] {
            30000,
            0,
            0,
            0});
            this.edWarning.Name = "edWarning";
            this.edWarning.Size = new System.Drawing.Size(110, 20);
            this.edWarning.TabIndex = 1;

            // cbWarning
            this.cbWarning.AutoSize = true;
            this.cbWarning.Location = new System.Drawing.Point(6, 3);
            this.cbWarning.Name = "cbWarning";
            this.cbWarning.Size = new System.Drawing.Size(223, 17);
            this.cbWarning.TabIndex = 0;
            this.cbWarning.Text = "Warning, if connection time exceeds (ms):";
            this.cbWarning.UseVisualStyleBackColor = true;
            this.cbWarning.CheckedChanged += new System.EventHandler(this.cbWarning_CheckedChanged);

            // WebRequestPluginEditor
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.edWarning);
            this.Controls.Add(this.cbWarning);
            this.Name = "WebRequestPluginEditor";
            this.Size = new System.Drawing.Size(403, 44);

            ((System.ComponentModel.ISupportInitialize)(this.edWarning)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        /// <summary>
        /// Конструктор редактора параметров WEB-сканера.
        /// </summary>
        public WebRequestPluginEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Инициализация интерфейса <see cref="IPluginEditor"/>.
        /// </summary>
        /// <param name="options">Опции для отображения в редакторе.</param>
        public void Init(ScannerOptions options)
        {
            WebRequestOptions webOpts = (WebRequestOptions)options;

            this.cbWarning.Checked = webOpts.AllowWarning;
            // The field accepts only 0 to 30000, so a stored value outside that range makes this
            // setter throw ArgumentOutOfRangeException.
            this.edWarning.Value   = webOpts.WarningResponseTimeMs;
            // Needed because assigning Checked an unchanged value raises no CheckedChanged, which
            // would leave the field's enabled state out of sync.
            this.UpdateState();
        }

        /// <summary>
        /// Применение интерфейса <see cref="IPluginEditor"/>.
        /// </summary>
        /// <param name="options">Опции для применения из редактора.</param>
        public void Apply(ScannerOptions options)
        {
            WebRequestOptions webOpts = (WebRequestOptions)options;

            webOpts.AllowWarning           = this.cbWarning.Checked;
            // The value is written even when the checkbox is unchecked, and the cast cannot
            // overflow because the field never exceeds 30000.
            webOpts.WarningResponseTimeMs  = (int)this.edWarning.Value;
        }

        private void UpdateState()
        {
            // Доступность поля времени по флажку предупреждения.
            this.edWarning.Enabled = this.cbWarning.Checked;
        }

        /// <summary>
        /// Событие установки/сброса флажка разрешения предупреждений
        /// о медленно отвечающей службе.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbWarning_CheckedChanged(object sender, EventArgs e)
        {
            // Runs on user clicks and also on the assignment in Init, so loading options with the
            // warning on may move focus to the field.
            this.UpdateState();

            if (this.edWarning.Enabled && this.edWarning.Visible)
                this.edWarning.Focus();
        }
    }
}
