/*
 * Shows the licence text from the resources and lets Next work only while the accept button is
 * checked.
 */
using System;
using System.Windows.Forms;

namespace SnapSetup
{
    /// <summary>
    /// First page: the licence text, and Next only while the licence is accepted. Back is never
    /// offered here, because PageChangeEvent has no page before this one.
    /// </summary>
    public class LicenseAgreement : BaseScreen
    {
        private System.Windows.Forms.TextBox licenseTextBox;
        private System.Windows.Forms.RadioButton acceptRadioButton;
        /// <summary>
        /// Starts checked (set in InitializeComponent), so the first showing has Next disabled.
        /// </summary>
        private System.Windows.Forms.RadioButton declineRadioButton;

        public LicenseAgreement() : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// BaseScreen enables every button after a click, so the page's own rule is applied again
        /// each time it is shown.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible) acceptRadioButton_CheckedChanged(this, EventArgs.Empty);
        }

        private void acceptRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            this.backButton.Enabled = false;
            // Checking decline clears accept, which raises accept's CheckedChanged as well, so
            // this one handler follows both buttons.
            this.nextButton.Enabled = this.acceptRadioButton.Checked;
        }

        private void InitializeComponent()
        {
            this.licenseTextBox = new System.Windows.Forms.TextBox();
            this.acceptRadioButton = new System.Windows.Forms.RadioButton();
            this.declineRadioButton = new System.Windows.Forms.RadioButton();
            this.TopPanel.Panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // licenseTextBox
            // 
            this.licenseTextBox.Location = new System.Drawing.Point(12, 8);
            this.licenseTextBox.Multiline = true;
            this.licenseTextBox.Name = "licenseTextBox";
            this.licenseTextBox.ReadOnly = true;
            this.licenseTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.licenseTextBox.Size = new System.Drawing.Size(476, 176);
            this.licenseTextBox.Text = global::SnapSetup.Properties.Resources.LicenseText;
            // 
            // acceptRadioButton
            // 
            this.acceptRadioButton.AutoSize = true;
            this.acceptRadioButton.Location = new System.Drawing.Point(12, 192);
            this.acceptRadioButton.Name = "acceptRadioButton";
            this.acceptRadioButton.Text = "I &accept the terms of the licence agreement";
            this.acceptRadioButton.CheckedChanged += new System.EventHandler(this.acceptRadioButton_CheckedChanged);
            // 
            // declineRadioButton
            // 
            this.declineRadioButton.AutoSize = true;
            this.declineRadioButton.Checked = true;
            this.declineRadioButton.Location = new System.Drawing.Point(12, 214);
            this.declineRadioButton.Name = "declineRadioButton";
            this.declineRadioButton.Text = "I &do not accept the terms of the licence agreement";
            // 
            // TopPanel.Panel2
            // 
            this.TopPanel.Panel2.Controls.Add(this.licenseTextBox);
            this.TopPanel.Panel2.Controls.Add(this.acceptRadioButton);
            this.TopPanel.Panel2.Controls.Add(this.declineRadioButton);
            // 
            // LicenseAgreement
            // 
            this.Name = "LicenseAgreement";
            this.Title.Text = "License Agreement";
            this.SubTitle.Text = "Please read the following licence agreement carefully.";
            this.TopPanel.Panel2.ResumeLayout(false);
            this.TopPanel.Panel2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
