/*
 * Edits the measure unit of a ScannerOptions object through a drop-down list. Init selects the
 * list entry for the stored value, and Apply writes the user's choice back through the MeasureUnit
 * property, which converts between the enum and the list index.
 */
using Sysavik.NetViewer;
using System.Collections.Generic;

namespace Sysavik.NetViewer.Plugins.API
{
    public class MeasureUnitPluginEditor : System.Windows.Forms.UserControl, IPluginEditor
    {
        public MeasureUnitPluginEditor()
        {
            InitializeComponent();
        }

        public void Init(ScannerOptions options)
        {
            edMeasureUnit.SelectedIndex = (int)options.MeasureUnit;
        }

        public void Apply(ScannerOptions options)
        {
            options.MeasureUnit = MeasureUnit;
        }

        /// <summary>
        /// Each enum value's number is used as its list position, so the item list and the
        /// MeasureUnit enum must stay in the same order.
        /// </summary>
        public MeasureUnit MeasureUnit
        {
            get { return (MeasureUnit)edMeasureUnit.SelectedIndex; }
            set { edMeasureUnit.SelectedIndex = (int)value; }
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        public System.Windows.Forms.Label lbMeasureUnit;
        private System.Windows.Forms.ComboBox edMeasureUnit;
        
        private void InitializeComponent()
        {
            this.lbMeasureUnit = new System.Windows.Forms.Label();
            this.edMeasureUnit = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // lbMeasureUnit
            // 
            this.lbMeasureUnit.AutoSize = true;
            this.lbMeasureUnit.Location = new System.Drawing.Point(3, 6);
            this.lbMeasureUnit.Name = "lbMeasureUnit";
            this.lbMeasureUnit.Size = new System.Drawing.Size(71, 13);
            this.lbMeasureUnit.TabIndex = 2;
            this.lbMeasureUnit.Text = "Measure unit:";
            // 
            // edMeasureUnit
            // 
            this.edMeasureUnit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.edMeasureUnit.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.edMeasureUnit.FormattingEnabled = true;
            this.edMeasureUnit.Items.AddRange(new object[] {
            "<None>",
            "Pieces (ps)",
            "Bits (b)",
            "KBits (Kb)",
            "MBits (Mb)",
            "GBits (Gb)",
            "Bytes (B)",
            "KBytes (KB)",
            "MBytes (MB)",
            "GBytes (GB)",
            "Bits per second (bps)",
            "KBits per second (Kbps)",
            "MBits per second (Mbps) ",
            "GBits per second (Gbps)",
            "Bytes per second (Bps)",
            "KBytes per second (KBps)",
            "MBytes per second (MBps)",
            "GBytes per second (GBps)",
            "Hertz (Hz)",
            "KHertz (KHz)",
            "MHertz (MHz)",
            "GHertz (GHz)",
            "Celsius degree (°C)",
            "Fahrenheit degree (°F)",
            "Nanometers (nm)",
            "Micrometers (mkm)",
            "Millimeters (mm)",
            "Centimeters (sm)",
            "Decimeters (dm)",
            "Meters (m)",
            "Kilometres (Km)",
            "Nanoseconds (ns)",
            "10 nanoseconds (*10 ns)",
            "100 nanoseconds (*100 ns)",
            "Microseconds (mks)",
            "10 microseconds (*10 mks)",
            "100 microseconds (*100 mks)",
            "Milliseconds (ms)",
            "10 milliseconds (*10 ms)",
            "100 milliseconds (*100 ms)",
            "Seconds (sec)",
            "Minutes (min)",
            "Hours (h)",
            "Days (d)"});
            this.edMeasureUnit.Location = new System.Drawing.Point(118, 3);
            this.edMeasureUnit.Name = "edMeasureUnit";
            this.edMeasureUnit.Size = new System.Drawing.Size(320, 21);
            this.edMeasureUnit.TabIndex = 4;
            // 
            // MeasureUnitPluginEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.edMeasureUnit);
            this.Controls.Add(this.lbMeasureUnit);
            this.Name = "MeasureUnitPluginEditor";
            this.Size = new System.Drawing.Size(441, 30);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

    }
}
