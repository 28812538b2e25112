/*
 * A WinForms control that edits SNMP scanner options. Init copies an SnmpOptions object into the
 * controls, hides the threshold inputs in wizard mode and then attaches the change handlers; Apply
 * writes the control values back into the options. EnableControls works out which inputs are shown
 * and enabled from the version, authentication, privacy and threshold selections; it runs once in
 * Init and again on every change. The browse button looks up an OID through the MIB browser stored
 * by Init and adjusts a sibling measure-unit editor found through the parent container.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Sysavik.NetViewer.Plugins.SNMP.Security;
using Sysavik.NetViewer.Plugins.API;

namespace Sysavik.NetViewer.Plugins.SNMP
{
    public class SnmpPluginEditor : UserControl, IPluginEditor
    {
        #region Components

        private IContainer components;
        private Label labelOIDLabel;
        private TextBox textBoxOID;
        private ComboBox comboBoxVersion;
        private Label labelSNMPVersion;
        private ComboBox comboBoxAuthentication;
        private Label labelAuthentication;
        private Label labelUserName;
        private TextBox textBoxUserName;
        private TextBox textBoxAuthPassword;
        private Label labelAuthPassword;
        private TextBox textBoxCommunity;
        private Label labelCommunity;
        private ComboBox comboBoxPrivacy;
        private Label labelPrivacy;
        private Label labelPrivPassword;
        private TextBox textBoxPrivPassword;
        private NumericUpDown numericUpDownWarningMaxValue;
        private Label labelWarningMaxValue;
        private NumericUpDown numericUpDownWarningMinValue;
        private CheckBox checkBoxWarningByValue;
        private NumericUpDown numericUpDownInactiveMaxValue;
        private Label labelInactiveMaxValue;
        private NumericUpDown numericUpDownInactiveMinValue;
        private CheckBox checkBoxInactiveByValue;
        private Button buttonMibBrowser;

        #endregion Components

        /// <summary>
        /// Set only in Init from the options; the browse button uses it to look up the OID, so Init
        /// has to run before that button is clicked.
        /// </summary>
        private IMibBrowser m_mibBrowser;

        public SnmpPluginEditor()
        {
            InitializeComponent();
        }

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
            this.labelOIDLabel = new System.Windows.Forms.Label();
            this.textBoxOID = new System.Windows.Forms.TextBox();
            this.comboBoxVersion = new System.Windows.Forms.ComboBox();
            this.labelSNMPVersion = new System.Windows.Forms.Label();
            this.comboBoxAuthentication = new System.Windows.Forms.ComboBox();
            this.labelAuthentication = new System.Windows.Forms.Label();
            this.labelUserName = new System.Windows.Forms.Label();
            this.textBoxUserName = new System.Windows.Forms.TextBox();
            this.textBoxAuthPassword = new System.Windows.Forms.TextBox();
            this.labelAuthPassword = new System.Windows.Forms.Label();
            this.textBoxCommunity = new System.Windows.Forms.TextBox();
            this.labelCommunity = new System.Windows.Forms.Label();
            this.comboBoxPrivacy = new System.Windows.Forms.ComboBox();
            this.labelPrivacy = new System.Windows.Forms.Label();
            this.labelPrivPassword = new System.Windows.Forms.Label();
            this.textBoxPrivPassword = new System.Windows.Forms.TextBox();
            this.numericUpDownWarningMaxValue = new System.Windows.Forms.NumericUpDown();
            this.labelWarningMaxValue = new System.Windows.Forms.Label();
            this.numericUpDownWarningMinValue = new System.Windows.Forms.NumericUpDown();
            this.checkBoxWarningByValue = new System.Windows.Forms.CheckBox();
            this.numericUpDownInactiveMaxValue = new System.Windows.Forms.NumericUpDown();
            this.labelInactiveMaxValue = new System.Windows.Forms.Label();
            this.numericUpDownInactiveMinValue = new System.Windows.Forms.NumericUpDown();
            this.checkBoxInactiveByValue = new System.Windows.Forms.CheckBox();
            this.buttonMibBrowser = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownWarningMaxValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownWarningMinValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownInactiveMaxValue)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownInactiveMinValue)).BeginInit();
            this.SuspendLayout();
            // 
            // labelOIDLabel
            // 
            this.labelOIDLabel.AutoSize = true;
            this.labelOIDLabel.Location = new System.Drawing.Point(3, 6);
            this.labelOIDLabel.Name = "labelOIDLabel";
            this.labelOIDLabel.Size = new System.Drawing.Size(29, 13);
            this.labelOIDLabel.TabIndex = 0;
            this.labelOIDLabel.Text = "OID:";
            // 
            // textBoxOID
            // 
            this.textBoxOID.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxOID.Location = new System.Drawing.Point(118, 3);
            this.textBoxOID.Name = "textBoxOID";
            this.textBoxOID.Size = new System.Drawing.Size(236, 20);
            this.textBoxOID.TabIndex = 1;
            // 
            // comboBoxVersion
            // 
            this.comboBoxVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxVersion.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxVersion.FormattingEnabled = true;
            this.comboBoxVersion.Items.AddRange(new object[] {
            "SNMPv1",
            "SNMPv2c",
            "SNMPv3"});
            this.comboBoxVersion.Location = new System.Drawing.Point(118, 30);
            this.comboBoxVersion.Name = "comboBoxVersion";
            this.comboBoxVersion.Size = new System.Drawing.Size(264, 21);
            this.comboBoxVersion.TabIndex = 3;
            // 
            // labelSNMPVersion
            // 
            this.labelSNMPVersion.AutoSize = true;
            this.labelSNMPVersion.Location = new System.Drawing.Point(3, 33);
            this.labelSNMPVersion.Name = "labelSNMPVersion";
            this.labelSNMPVersion.Size = new System.Drawing.Size(78, 13);
            this.labelSNMPVersion.TabIndex = 2;
            this.labelSNMPVersion.Text = "SNMP version:";
            // 
            // comboBoxAuthentication
            // 
            this.comboBoxAuthentication.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxAuthentication.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAuthentication.FormattingEnabled = true;
            this.comboBoxAuthentication.Items.AddRange(new object[] {
            "None",
            "MD5",
            "SHA"});
            this.comboBoxAuthentication.Location = new System.Drawing.Point(118, 83);
            this.comboBoxAuthentication.Name = "comboBoxAuthentication";
            this.comboBoxAuthentication.Size = new System.Drawing.Size(264, 21);
            this.comboBoxAuthentication.TabIndex = 7;
            // 
            // labelAuthentication
            // 
            this.labelAuthentication.AutoSize = true;
            this.labelAuthentication.Location = new System.Drawing.Point(3, 86);
            this.labelAuthentication.Name = "labelAuthentication";
            this.labelAuthentication.Size = new System.Drawing.Size(78, 13);
            this.labelAuthentication.TabIndex = 6;
            this.labelAuthentication.Text = "Authentication:";
            // 
            // labelUserName
            // 
            this.labelUserName.AutoSize = true;
            this.labelUserName.Location = new System.Drawing.Point(3, 60);
            this.labelUserName.Name = "labelUserName";
            this.labelUserName.Size = new System.Drawing.Size(61, 13);
            this.labelUserName.TabIndex = 16;
            this.labelUserName.Text = "User Name:";
            // 
            // textBoxUserName
            // 
            this.textBoxUserName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxUserName.Location = new System.Drawing.Point(118, 57);
            this.textBoxUserName.Name = "textBoxUserName";
            this.textBoxUserName.Size = new System.Drawing.Size(264, 20);
            this.textBoxUserName.TabIndex = 17;
            // 
            // textBoxAuthPassword
            // 
            this.textBoxAuthPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxAuthPassword.Location = new System.Drawing.Point(118, 110);
            this.textBoxAuthPassword.Name = "textBoxAuthPassword";
            this.textBoxAuthPassword.Size = new System.Drawing.Size(264, 20);
            this.textBoxAuthPassword.TabIndex = 9;
            this.textBoxAuthPassword.UseSystemPasswordChar = true;
            // 
            // labelAuthPassword
            // 
            this.labelAuthPassword.AutoSize = true;
            this.labelAuthPassword.Location = new System.Drawing.Point(3, 113);
            this.labelAuthPassword.Name = "labelAuthPassword";
            this.labelAuthPassword.Size = new System.Drawing.Size(83, 13);
            this.labelAuthPassword.TabIndex = 8;
            this.labelAuthPassword.Text = "Auth. Password:";
            // 
            // labelCommunity
            // 
            this.labelCommunity.AutoSize = true;
            this.labelCommunity.Location = new System.Drawing.Point(3, 60);
            this.labelCommunity.Name = "labelCommunity";
            this.labelCommunity.Size = new System.Drawing.Size(61, 13);
            this.labelCommunity.TabIndex = 4;
            this.labelCommunity.Text = "Community:";
            // 
            // textBoxCommunity
            // 
            this.textBoxCommunity.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxCommunity.Location = new System.Drawing.Point(118, 57);
            this.textBoxCommunity.Name = "textBoxCommunity";
            this.textBoxCommunity.Size = new System.Drawing.Size(264, 20);
            this.textBoxCommunity.TabIndex = 5;
            // 
            // comboBoxPrivacy
            // 
            this.comboBoxPrivacy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.comboBoxPrivacy.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPrivacy.FormattingEnabled = true;
            this.comboBoxPrivacy.Items.AddRange(new object[] {
            "None",
            "DES",
            "AES-128",
            "AES-192",
            "AES-256",
            "AES-192C"});
            this.comboBoxPrivacy.Location = new System.Drawing.Point(118, 136);
            this.comboBoxPrivacy.Name = "comboBoxPrivacy";
            this.comboBoxPrivacy.Size = new System.Drawing.Size(264, 21);
            this.comboBoxPrivacy.TabIndex = 11;
            // 
            // labelPrivacy
            // 
            this.labelPrivacy.AutoSize = true;
            this.labelPrivacy.Location = new System.Drawing.Point(3, 139);
            this.labelPrivacy.Name = "labelPrivacy";
            this.labelPrivacy.Size = new System.Drawing.Size(45, 13);
            this.labelPrivacy.TabIndex = 10;
            this.labelPrivacy.Text = "Privacy Protocol:";
            // 
            // labelPrivPassword
            // 
            this.labelPrivPassword.AutoSize = true;
            this.labelPrivPassword.Location = new System.Drawing.Point(3, 165);
            this.labelPrivPassword.Name = "labelPrivPassword";
            this.labelPrivPassword.Size = new System.Drawing.Size(93, 13);
            this.labelPrivPassword.TabIndex = 12;
            this.labelPrivPassword.Text = "Prv. Pass. (optional):";
            // 
            // textBoxPrivPassword
            // 
            this.textBoxPrivPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.textBoxPrivPassword.Location = new System.Drawing.Point(118, 162);
            this.textBoxPrivPassword.Name = "textBoxPrivPassword";
            this.textBoxPrivPassword.Size = new System.Drawing.Size(264, 20);
            this.textBoxPrivPassword.TabIndex = 13;
            this.textBoxPrivPassword.UseSystemPasswordChar = true;
            // 
            // numericUpDownWarningMaxValue
            // 
            this.numericUpDownWarningMaxValue.Location = new System.Drawing.Point(263, 255);
            this.numericUpDownWarningMaxValue.Name = "numericUpDownWarningMaxValue";
            this.numericUpDownWarningMaxValue.Size = new System.Drawing.Size(110, 20);
            this.numericUpDownWarningMaxValue.TabIndex = 25;
            // 
            // labelWarningMaxValue
            // 
            this.labelWarningMaxValue.AutoSize = true;
            this.labelWarningMaxValue.Location = new System.Drawing.Point(238, 257);
            this.labelWarningMaxValue.Name = "labelWarningMaxValue";
            this.labelWarningMaxValue.Size = new System.Drawing.Size(19, 13);
            this.labelWarningMaxValue.TabIndex = 24;
            this.labelWarningMaxValue.Text = "Be:";
            // 
            // numericUpDownWarningMinValue
            // 
            this.numericUpDownWarningMinValue.Location = new System.Drawing.Point(118, 255);
            this.numericUpDownWarningMinValue.Name = "numericUpDownWarningMinValue";
            this.numericUpDownWarningMinValue.Size = new System.Drawing.Size(110, 20);
            this.numericUpDownWarningMinValue.TabIndex = 23;
            // 
            // checkBoxWarningByValue
            // 
            this.checkBoxWarningByValue.AutoSize = true;
            this.checkBoxWarningByValue.Location = new System.Drawing.Point(4, 236);
            this.checkBoxWarningByValue.Name = "checkBoxWarningByValue";
            this.checkBoxWarningByValue.Size = new System.Drawing.Size(132, 17);
            this.checkBoxWarningByValue.TabIndex = 22;
            this.checkBoxWarningByValue.Text = "Warning threshold on:";
            this.checkBoxWarningByValue.UseVisualStyleBackColor = true;
            // 
            // numericUpDownInactiveMaxValue
            // 
            this.numericUpDownInactiveMaxValue.Location = new System.Drawing.Point(263, 210);
            this.numericUpDownInactiveMaxValue.Maximum = new decimal(new int[] {
            -727379968,
            232,
            0,
            0});
            this.numericUpDownInactiveMaxValue.Minimum = new decimal(new int[] {
            -727379968,
            232,
            0,
            -2147483648});
            this.numericUpDownInactiveMaxValue.Name = "numericUpDownInactiveMaxValue";
            this.numericUpDownInactiveMaxValue.Size = new System.Drawing.Size(110, 20);
            this.numericUpDownInactiveMaxValue.TabIndex = 21;
            // 
            // labelInactiveMaxValue
            // 
            this.labelInactiveMaxValue.AutoSize = true;
            this.labelInactiveMaxValue.Location = new System.Drawing.Point(238, 212);
            this.labelInactiveMaxValue.Name = "labelInactiveMaxValue";
            this.labelInactiveMaxValue.Size = new System.Drawing.Size(19, 13);
            this.labelInactiveMaxValue.TabIndex = 20;
            this.labelInactiveMaxValue.Text = "Be:";
            // 
            // numericUpDownInactiveMinValue
            // 
            this.numericUpDownInactiveMinValue.Location = new System.Drawing.Point(118, 210);
            this.numericUpDownInactiveMinValue.Name = "numericUpDownInactiveMinValue";
            this.numericUpDownInactiveMinValue.Size = new System.Drawing.Size(110, 20);
            this.numericUpDownInactiveMinValue.TabIndex = 19;
            // 
            // checkBoxInactiveByValue
            // 
            this.checkBoxInactiveByValue.AutoSize = true;
            this.checkBoxInactiveByValue.Location = new System.Drawing.Point(4, 191);
            this.checkBoxInactiveByValue.Name = "checkBoxInactiveByValue";
            this.checkBoxInactiveByValue.Size = new System.Drawing.Size(130, 17);
            this.checkBoxInactiveByValue.TabIndex = 18;
            this.checkBoxInactiveByValue.Text = "Inactive threshold on:";
            this.checkBoxInactiveByValue.UseVisualStyleBackColor = true;
            // 
            // buttonMibBrowser
            // 
            this.buttonMibBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonMibBrowser.Location = new System.Drawing.Point(356, 1);
            this.buttonMibBrowser.Name = "buttonMibBrowser";
            this.buttonMibBrowser.Size = new System.Drawing.Size(27, 23);
            this.buttonMibBrowser.TabIndex = 26;
            this.buttonMibBrowser.Text = "...";
            this.buttonMibBrowser.UseVisualStyleBackColor = true;
            this.buttonMibBrowser.Click += new System.EventHandler(this.buttonMibBrowser_Click);
            // 
            // SnmpPluginEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.buttonMibBrowser);
            this.Controls.Add(this.numericUpDownWarningMaxValue);
            this.Controls.Add(this.labelWarningMaxValue);
            this.Controls.Add(this.numericUpDownWarningMinValue);
            this.Controls.Add(this.checkBoxWarningByValue);
            this.Controls.Add(this.numericUpDownInactiveMaxValue);
            this.Controls.Add(this.labelInactiveMaxValue);
            this.Controls.Add(this.numericUpDownInactiveMinValue);
            this.Controls.Add(this.checkBoxInactiveByValue);
            this.Controls.Add(this.textBoxPrivPassword);
            this.Controls.Add(this.labelPrivPassword);
            this.Controls.Add(this.labelPrivacy);
            this.Controls.Add(this.comboBoxPrivacy);
            this.Controls.Add(this.textBoxAuthPassword);
            this.Controls.Add(this.labelAuthPassword);
            this.Controls.Add(this.textBoxCommunity);
            this.Controls.Add(this.labelCommunity);
            this.Controls.Add(this.textBoxUserName);
            this.Controls.Add(this.labelUserName);
            this.Controls.Add(this.comboBoxAuthentication);
            this.Controls.Add(this.labelAuthentication);
            this.Controls.Add(this.comboBoxVersion);
            this.Controls.Add(this.labelSNMPVersion);
            this.Controls.Add(this.textBoxOID);
            this.Controls.Add(this.labelOIDLabel);
            this.Name = "SnmpPluginEditor";
            this.Size = new System.Drawing.Size(385, 286);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownWarningMaxValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownWarningMinValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownInactiveMaxValue)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownInactiveMinValue)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public void Init(ScannerOptions options)
        {
            SnmpOptions snmpOptions = (SnmpOptions)options;
            m_mibBrowser = snmpOptions.MibBrowser;
            // Only the first OID is shown, so OidList must hold at least one entry; Apply replaces
            // the whole list with this single value.
            textBoxOID.Text = snmpOptions.OidList[0];
            // comboBoxVersion lists v1, v2c, v3, but SNMPv3 is 3, so item 2 maps to SNMPv3. The
            // authentication and privacy combos below follow their enums' numeric order.
            comboBoxVersion.SelectedIndex = snmpOptions.Version == SnmpVersion.SNMPv3 ? 2 : (int)snmpOptions.Version;
            textBoxCommunity.Text = snmpOptions.Community;
            textBoxUserName.Text = snmpOptions.UserName;
            comboBoxAuthentication.SelectedIndex = (int)snmpOptions.Authentication;
            textBoxAuthPassword.Text = snmpOptions.AuthPassword;
            comboBoxPrivacy.SelectedIndex = (int)snmpOptions.Privacy;
            textBoxPrivPassword.Text = snmpOptions.PrivacyPassword;

            checkBoxInactiveByValue.Checked = snmpOptions.InactiveByValue;
            // The range is widened to the full Int64 span before Value is assigned, because
            // NumericUpDown rejects a Value outside Minimum..Maximum. The designer limits may not
            // cover the stored thresholds.
            numericUpDownInactiveMinValue.Minimum = Int64.MinValue;
            numericUpDownInactiveMinValue.Maximum = Int64.MaxValue;
            numericUpDownInactiveMinValue.Value = snmpOptions.InactiveMinValue;
            numericUpDownInactiveMaxValue.Minimum = Int64.MinValue;
            numericUpDownInactiveMaxValue.Maximum = Int64.MaxValue;
            numericUpDownInactiveMaxValue.Value = snmpOptions.InactiveMaxValue;

            checkBoxWarningByValue.Checked = snmpOptions.WarningByValue;
            numericUpDownWarningMinValue.Minimum = Int64.MinValue;
            numericUpDownWarningMinValue.Maximum = Int64.MaxValue;
            numericUpDownWarningMinValue.Value = snmpOptions.WarningMinValue;
            numericUpDownWarningMaxValue.Minimum = Int64.MinValue;
            numericUpDownWarningMaxValue.Maximum = Int64.MaxValue;
            numericUpDownWarningMaxValue.Value = snmpOptions.WarningMaxValue;

            if (options.IsWizard)
            {
                //warning
                checkBoxWarningByValue.Visible = false;
                numericUpDownWarningMaxValue.Visible = false;
                numericUpDownWarningMinValue.Visible = false;
                labelWarningMaxValue.Visible = false;

                //inactive
                checkBoxInactiveByValue.Visible = false;
                numericUpDownInactiveMaxValue.Visible = false;
                numericUpDownInactiveMinValue.Visible = false;
                labelInactiveMaxValue.Visible = false;

                textBoxOID.Enabled = false;

                // In wizard mode the height ends just below the privacy combo, with a bottom
                // margin equal to the OID box's top: 136 + 21 + 3 gives 160 pixels.
                this.Height = (comboBoxPrivacy.Bottom + textBoxOID.Top);
            }

            // Runs before any handler is attached, so the SelectedIndex and Checked assignments
            // above fire nothing. This single call brings the layout in line with the loaded
            // options.
            EnableControls();

            comboBoxVersion.SelectedIndexChanged += new EventHandler((s, evArgs) => { EnableControls(); });
            comboBoxAuthentication.SelectedIndexChanged += new EventHandler((s, evArgs) => { EnableControls(); });
            comboBoxPrivacy.SelectedIndexChanged += new EventHandler(comboBoxPrivacy_SelectedIndexChanged);
            checkBoxInactiveByValue.CheckedChanged += new EventHandler(checkBoxInactiveByValue_CheckedChanged);
            // Focus moves to the minimum field only when it is enabled and visible. In wizard mode
            // the field is hidden, so ticking the box leaves focus where it is.
            checkBoxWarningByValue.CheckedChanged += new EventHandler((s, evArgs) => 
            {
                EnableControls();
                if(numericUpDownWarningMinValue.Enabled && numericUpDownWarningMinValue.Visible) 
                    numericUpDownWarningMinValue.Focus();
            });
        }

        public void Apply(ScannerOptions options)
        {
            SnmpOptions snmpOptions = (SnmpOptions)options;
            // Clearing before the add leaves exactly one trimmed OID in the list, whatever it held
            // before.
            snmpOptions.OidList.Clear();
            snmpOptions.OidList.Add(textBoxOID.Text.Trim());
            // Index-to-enum casts rely on the same item order as in Init; item 2 is SNMPv3.
            snmpOptions.Version = comboBoxVersion.SelectedIndex == 2 ? SnmpVersion.SNMPv3 : (SnmpVersion)comboBoxVersion.SelectedIndex;
            snmpOptions.Community = textBoxCommunity.Text.Trim();
            snmpOptions.UserName = textBoxUserName.Text.Trim();
            // Values are written even from disabled controls, so a v1 setup keeps the user name,
            // passwords and protocols last loaded or typed.
            snmpOptions.Authentication = (AuthenticationMethod)comboBoxAuthentication.SelectedIndex;
            snmpOptions.AuthPassword = textBoxAuthPassword.Text.Trim();
            snmpOptions.Privacy = (PrivacyProtocol)comboBoxPrivacy.SelectedIndex;
            snmpOptions.PrivacyPassword = textBoxPrivPassword.Text.Trim();

            snmpOptions.InactiveByValue = checkBoxInactiveByValue.Checked;
            // Decimal-to-Int64 casts stay in range, because Init limited all four fields to the
            // Int64 span.
            snmpOptions.InactiveMinValue = (Int64)numericUpDownInactiveMinValue.Value;
            snmpOptions.InactiveMaxValue = (Int64)numericUpDownInactiveMaxValue.Value;
            snmpOptions.WarningByValue = checkBoxWarningByValue.Checked;
            snmpOptions.WarningMinValue = (Int64)numericUpDownWarningMinValue.Value;
            snmpOptions.WarningMaxValue = (Int64)numericUpDownWarningMaxValue.Value;
        }

        /// <summary>
        /// Community and user name sit at the same position, so exactly one of them is shown: the
        /// user name for SNMPv3 (index 2), the community otherwise. Each later input needs every
        /// earlier condition. For example, v3 with MD5 and privacy None enables the privacy combo
        /// but not the privacy password.
        /// </summary>
        private void EnableControls()
        {
            bool snmpV3 = comboBoxVersion.SelectedIndex == 2;
            textBoxCommunity.Visible = !snmpV3;
            labelCommunity.Visible = !snmpV3;

            textBoxUserName.Visible = snmpV3;
            labelUserName.Visible = snmpV3;

            // Index 0 is "None" in both security combos, so an index above zero means a method or
            // protocol is chosen.
            bool authMethod = comboBoxAuthentication.SelectedIndex > 0;
            comboBoxAuthentication.Enabled = snmpV3;
            labelAuthentication.Enabled = snmpV3;

            textBoxAuthPassword.Enabled = snmpV3 && authMethod;
            labelAuthPassword.Enabled = snmpV3 && authMethod;

            bool privProtocol = comboBoxPrivacy.SelectedIndex > 0;
            comboBoxPrivacy.Enabled = snmpV3 && authMethod;
            labelPrivacy.Enabled = snmpV3 && authMethod;

            textBoxPrivPassword.Enabled = snmpV3 && authMethod && privProtocol;
            labelPrivPassword.Enabled = snmpV3 && authMethod && privProtocol;

            // The threshold inputs depend only on their own checkbox, whatever the SNMP version.
            numericUpDownInactiveMaxValue.Enabled = checkBoxInactiveByValue.Checked;
            labelInactiveMaxValue.Enabled = checkBoxInactiveByValue.Checked;
            numericUpDownInactiveMinValue.Enabled = checkBoxInactiveByValue.Checked;

            numericUpDownWarningMaxValue.Enabled = checkBoxWarningByValue.Checked;
            labelWarningMaxValue.Enabled = checkBoxWarningByValue.Checked;
            numericUpDownWarningMinValue.Enabled = checkBoxWarningByValue.Checked;
        }

        private void comboBoxPrivacy_SelectedIndexChanged(object sender, EventArgs e)
        {
            EnableControls();
        }

        void checkBoxInactiveByValue_CheckedChanged(object sender, EventArgs e)
        {
            EnableControls();
            if (numericUpDownInactiveMinValue.Enabled && numericUpDownInactiveMinValue.Visible)
                numericUpDownInactiveMinValue.Focus();
        }

        private void buttonMibBrowser_Click(object sender, EventArgs e)
        {
            OidInfo oidInfo = new OidInfo();
            oidInfo.OID = textBoxOID.Text;
            // The current text seeds the lookup. Only when GetOidInfo returns true does the OID it
            // left in oidInfo replace the text and the syntax check run.
            if (m_mibBrowser.GetOidInfo(FindForm(), oidInfo))
            {
                textBoxOID.Text = oidInfo.OID;
                // A TimeTicks syntax switches the sibling unit editor to TenMSec. Any other result
                // resets it to None only if it was TenMSec, so a unit the user picked is kept.
                if (string.Equals("TimeTicks", oidInfo.Syntax, StringComparison.InvariantCultureIgnoreCase))
                    SetMeasureUnit(MeasureUnit.TenMSec);
                else if (GetMeasureUnit() == MeasureUnit.TenMSec)
                    SetMeasureUnit(MeasureUnit.None);
            }
            // Focus returns to the OID box whether the browser was accepted or cancelled.
            textBoxOID.Focus();
        }

        /// <summary>
        /// Searches only the direct siblings in Parent.Controls and returns the first
        /// MeasureUnitPluginEditor it finds. It returns null when there is no parent or no such
        /// sibling.
        /// </summary>
        private MeasureUnitPluginEditor GetMeasureUnitControl()
        {
            if (Parent != null)
            {
                foreach (Control control in Parent.Controls)
                {
                    MeasureUnitPluginEditor editor = control as MeasureUnitPluginEditor;
                    if (editor != null)
                        return editor;
                }
            }
            return null;
        }

        private MeasureUnit GetMeasureUnit()
        {
            MeasureUnitPluginEditor control = GetMeasureUnitControl();
            if (control != null)
            {
                return control.MeasureUnit;
            }
            // With no unit editor present, None is assumed.
            return MeasureUnit.None;
        }

        /// <summary>
        /// Does nothing when no sibling unit editor exists, so the browse button still works when
        /// this control is hosted alone.
        /// </summary>
        private void SetMeasureUnit(MeasureUnit unit)
        {
            MeasureUnitPluginEditor control = GetMeasureUnitControl();
            if (control != null)
            {
                control.MeasureUnit = unit;
            }
        }
	}
}
