/*
 * Each time the page becomes visible, it refills the program list from Utils.RunningApps and asks
 * Utils.IsServerRunning again, so both show the state at that moment, not at the last visit.
 */
using System;
using System.Windows.Forms;

namespace SnapSetup
{
    /// <summary>
    /// Requirements page: the programs to close (Utils.RunningApps) and whether the CRM server at
    /// Utils.Url answered.
    /// </summary>
    public class SysReqs : BaseScreen
    {
        private System.Windows.Forms.Label labelApps;
        private System.Windows.Forms.ListBox listBoxApps;
        private System.Windows.Forms.Label labelServer;

        public SysReqs() : base()
        {
            InitializeComponent();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                // Cleared first, or each visit would add the programs again below the old ones.
                this.listBoxApps.Items.Clear();
                foreach (string app in Utils.RunningApps)
                {
                    this.listBoxApps.Items.Add(app);
                }
                // The message quotes Utils.Url exactly as it was typed on the server page.
                this.labelServer.Text = Utils.IsServerRunning()
                    ? "The CRM server at " + Utils.Url + " answered."
                    : "The CRM server at " + Utils.Url + " did not answer.";
            }
        }

        private void InitializeComponent()
        {
            this.labelApps = new System.Windows.Forms.Label();
            this.listBoxApps = new System.Windows.Forms.ListBox();
            this.labelServer = new System.Windows.Forms.Label();
            this.TopPanel.Panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelApps
            // 
            this.labelApps.AutoSize = true;
            this.labelApps.Location = new System.Drawing.Point(12, 8);
            this.labelApps.Name = "labelApps";
            this.labelApps.Text = "Close these programs before you install:";
            // 
            // listBoxApps
            // 
            this.listBoxApps.Location = new System.Drawing.Point(12, 30);
            this.listBoxApps.Name = "listBoxApps";
            this.listBoxApps.Size = new System.Drawing.Size(476, 160);
            // 
            // labelServer
            // 
            this.labelServer.AutoSize = true;
            this.labelServer.Location = new System.Drawing.Point(12, 204);
            this.labelServer.Name = "labelServer";
            // 
            // TopPanel.Panel2
            // 
            this.TopPanel.Panel2.Controls.Add(this.labelApps);
            this.TopPanel.Panel2.Controls.Add(this.listBoxApps);
            this.TopPanel.Panel2.Controls.Add(this.labelServer);
            // 
            // SysReqs
            // 
            this.Name = "SysReqs";
            this.Title.Text = "System Requirements";
            this.SubTitle.Text = "Some requirements of the installation are not met.";
            this.TopPanel.Panel2.ResumeLayout(false);
            this.TopPanel.Panel2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
