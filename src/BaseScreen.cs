using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SnapSetup
{
    /// <summary>
    /// Shared wizard frame. button1 is Back, button2 is Next and button3 is Cancel; each reports
    /// the form's Name to Utils.PageChangeEvent.
    /// </summary>
    public class BaseScreen : Form
    {
        private System.Windows.Forms.SplitContainer BottomPanel;
        private System.ComponentModel.IContainer components = null;
        protected System.Windows.Forms.Button button2;
        protected System.Windows.Forms.Button button1;
        protected System.Windows.Forms.Button button3;
        protected System.Windows.Forms.SplitContainer TopPanel;
        protected System.Windows.Forms.Label SubTitle;
        protected System.Windows.Forms.Label Title;
        private System.Windows.Forms.Panel ButtonPanel;

        #region Constructors

        public BaseScreen() : base()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Buttons are disabled while navigation runs, which may block for network or process
        /// checks, so repeated clicks cannot start it twice.
        /// </summary>
        protected void button1_Click(object sender, EventArgs e)
        {
            DisableAllButtons();
            Utils.PageChangeEvent(FindForm().Name, Utils.ButtonClicked.Back);
            EnableAllButtons();
        }

        protected void button2_Click(object sender, EventArgs e)
        {
            DisableAllButtons();
            Utils.PageChangeEvent(FindForm().Name, Utils.ButtonClicked.Next);
            EnableAllButtons();
        }

        /// <summary>
        /// Buttons are not re-enabled after Cancel, because the wizard is shutting down.
        /// </summary>
        protected void button3_Click(object sender, EventArgs e)
        {
            DisableAllButtons();
            Utils.PageChangeEvent(FindForm().Name, Utils.ButtonClicked.Cancel);
        }

        private void DisableAllButtons()
        {
            this.button2.Enabled = false;
            this.button1.Enabled = false;
            this.button3.Enabled = false;
        }

        private void EnableAllButtons()
        {
            this.button2.Enabled = true;
            this.button1.Enabled = true;
            this.button3.Enabled = true;
        }

        #endregion

        /// <summary>
        /// A page that is shown takes the bounds that PageChangeEvent saved from the page before
        /// it, so the wizard does not jump between pages.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            if (Visible && !Utils.CurrentDesktopBounds.IsEmpty) DesktopBounds = Utils.CurrentDesktopBounds;
            base.OnVisibleChanged(e);
        }

        private void TopPanel_Panel1_Paint(object sender, PaintEventArgs e)
        {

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BaseScreen));
            this.BottomPanel = new System.Windows.Forms.SplitContainer();
            this.TopPanel = new System.Windows.Forms.SplitContainer();
            this.SubTitle = new System.Windows.Forms.Label();
            this.Title = new System.Windows.Forms.Label();
            this.ButtonPanel = new System.Windows.Forms.Panel();
            this.button3 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button1 = new System.Windows.Forms.Button();
            this.BottomPanel.Panel1.SuspendLayout();
            this.BottomPanel.Panel2.SuspendLayout();
            this.BottomPanel.SuspendLayout();
            this.TopPanel.Panel1.SuspendLayout();
            this.TopPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // BottomPanel
            // 
            resources.ApplyResources(this.BottomPanel, "BottomPanel");
            this.BottomPanel.Name = "BottomPanel";
            // 
            // BottomPanel.Panel1
            // 
            this.BottomPanel.Panel1.Controls.Add(this.TopPanel);
            // 
            // BottomPanel.Panel2
            // 
            this.BottomPanel.Panel2.Controls.Add(this.ButtonPanel);
            this.BottomPanel.Panel2.Controls.Add(this.button3);
            this.BottomPanel.Panel2.Controls.Add(this.button2);
            this.BottomPanel.Panel2.Controls.Add(this.button1);
            this.BottomPanel.Panel2.ForeColor = System.Drawing.SystemColors.ControlLightLight;
            resources.ApplyResources(this.BottomPanel.Panel2, "BottomPanel.Panel2");
            // 
            // TopPanel
            // 
            resources.ApplyResources(this.TopPanel, "TopPanel");
            this.TopPanel.Name = "TopPanel";
            // 
            // TopPanel.Panel1
            // 
            this.TopPanel.Panel1.BackColor = System.Drawing.SystemColors.ActiveCaptionText;
            resources.ApplyResources(this.TopPanel.Panel1, "TopPanel.Panel1");
            this.TopPanel.Panel1.Controls.Add(this.SubTitle);
            this.TopPanel.Panel1.Controls.Add(this.Title);
            this.TopPanel.Panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.TopPanel_Panel1_Paint);
            // 
            // SubTitle
            // 
            resources.ApplyResources(this.SubTitle, "SubTitle");
            this.SubTitle.Name = "SubTitle";
            // 
            // Title
            // 
            resources.ApplyResources(this.Title, "Title");
            this.Title.Name = "Title";
            // 
            // ButtonPanel
            // 
            this.ButtonPanel.BackColor = System.Drawing.SystemColors.Control;
            this.ButtonPanel.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.ButtonPanel, "ButtonPanel");
            this.ButtonPanel.Name = "ButtonPanel";
            // 
            // button3
            // 
            resources.ApplyResources(this.button3, "button3");
            this.button3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.button3.Name = "button3";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // $this
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.BottomPanel);
            this.Name = "BaseScreen";
            this.Text = global::SnapSetup.Properties.Resources.BaseScreenTitle;
            this.BottomPanel.Panel1.ResumeLayout(false);
            this.BottomPanel.Panel2.ResumeLayout(false);
            this.BottomPanel.ResumeLayout(false);
            this.TopPanel.Panel1.ResumeLayout(false);
            this.TopPanel.Panel1.PerformLayout();
            this.TopPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
