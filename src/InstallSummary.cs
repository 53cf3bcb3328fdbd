/*
 * Builds a read-only summary from Utils' shared state each time the page becomes visible, so
 * choices changed after going back show on the next visit.
 */
using System;
using System.Windows.Forms;

namespace SnapSetup
{
    /// <summary>
    /// Summary page: the features to install and to remove, the location and the server address.
    /// Next installs.
    /// </summary>
    public class InstallSummary : BaseScreen
    {
        private System.Windows.Forms.TextBox textBoxSummary;

        public InstallSummary() : base()
        {
            InitializeComponent();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                // Each list comes from Utils.GetFeaturesList; the test's expected text shows it
                // ending in a line break, which leaves a blank line before the next heading.
                this.textBoxSummary.Text = "Features to install:" + Environment.NewLine + Utils.GetFeaturesList(Utils.FeaturesToInstall)
                    + Environment.NewLine + "Features to remove:" + Environment.NewLine + Utils.GetFeaturesList(Utils.FeaturesToUninstall)
                    + Environment.NewLine + "Install location: " + Utils.InstallLocation
                    + Environment.NewLine + "CRM server: " + Utils.Url;
            }
        }

        private void InitializeComponent()
        {
            this.textBoxSummary = new System.Windows.Forms.TextBox();
            this.TopPanel.Panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxSummary
            // 
            this.textBoxSummary.Location = new System.Drawing.Point(12, 8);
            this.textBoxSummary.Multiline = true;
            this.textBoxSummary.Name = "textBoxSummary";
            this.textBoxSummary.ReadOnly = true;
            this.textBoxSummary.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxSummary.Size = new System.Drawing.Size(476, 222);
            // 
            // TopPanel.Panel2
            // 
            this.TopPanel.Panel2.Controls.Add(this.textBoxSummary);
            // 
            // InstallSummary
            // 
            this.Name = "InstallSummary";
            this.Title.Text = "Summary";
            this.SubTitle.Text = "Press Next to install with these choices.";
            this.TopPanel.Panel2.ResumeLayout(false);
            this.TopPanel.Panel2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
