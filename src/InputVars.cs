/*
 * Keeps Utils.Url and the address box in step: the box is loaded from Utils.Url each time the page
 * becomes visible, and every edit is written straight back.
 */
using System;
using System.Windows.Forms;

namespace SnapSetup
{
    /// <summary>
    /// Server page: the address of the CRM server, kept in Utils.Url.
    /// </summary>
    public class InputVars : BaseScreen
    {
        private System.Windows.Forms.Label labelUrl;
        private System.Windows.Forms.TextBox textBoxUrl;

        public InputVars() : base()
        {
            InitializeComponent();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // When the text differs, this assignment fires textBoxUrl_TextChanged, which stores
            // the same value back.
            if (Visible) this.textBoxUrl.Text = Utils.Url;
        }

        private void textBoxUrl_TextChanged(object sender, EventArgs e)
        {
            Utils.Url = this.textBoxUrl.Text;
        }

        private void InitializeComponent()
        {
            this.labelUrl = new System.Windows.Forms.Label();
            this.textBoxUrl = new System.Windows.Forms.TextBox();
            this.TopPanel.Panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelUrl
            // 
            this.labelUrl.AutoSize = true;
            this.labelUrl.Location = new System.Drawing.Point(24, 16);
            this.labelUrl.Name = "labelUrl";
            this.labelUrl.Text = "CRM server address (for example http://crmserver:5555):";
            // 
            // textBoxUrl
            // 
            this.textBoxUrl.Location = new System.Drawing.Point(24, 40);
            this.textBoxUrl.Name = "textBoxUrl";
            this.textBoxUrl.Size = new System.Drawing.Size(452, 20);
            this.textBoxUrl.TextChanged += new System.EventHandler(this.textBoxUrl_TextChanged);
            // 
            // TopPanel.Panel2
            // 
            this.TopPanel.Panel2.Controls.Add(this.labelUrl);
            this.TopPanel.Panel2.Controls.Add(this.textBoxUrl);
            // 
            // InputVars
            // 
            this.Name = "InputVars";
            this.Title.Text = "CRM Server";
            this.SubTitle.Text = "Type the address of the CRM server that the features connect to.";
            this.TopPanel.Panel2.ResumeLayout(false);
            this.TopPanel.Panel2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
