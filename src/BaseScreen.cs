/*
 * Base form for every wizard page. It lays out a title band, a content area and a button bar from
 * resources, and turns each Back, Next or Cancel click into one call of Utils.PageChangeEvent with
 * the page's Name. Utils swaps the pages, so each handler runs on the page being left, while
 * OnVisibleChanged copies the bounds Utils saved onto the page being shown.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SnapSetup
{
    /// <summary>
    /// Shared wizard frame with Back, Next and Cancel buttons; each reports the form's Name to
    /// Utils.PageChangeEvent.
    /// </summary>
    public class BaseScreen : Form
    {
        private System.Windows.Forms.SplitContainer BottomPanel;
        private System.ComponentModel.IContainer components = null;
        protected System.Windows.Forms.Button nextButton;
        protected System.Windows.Forms.Button backButton;
        protected System.Windows.Forms.Button cancelButton;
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
        /// The buttons stay disabled while PageChangeEvent hides this page and shows the next, so a
        /// second click can't start another page change. The form's Name must match a case in
        /// PageChangeEvent; the "BaseScreen" name set in InitializeComponent matches none.
        /// </summary>
        protected void backButton_Click(object sender, EventArgs e)
        {
            DisableAllButtons();
            Utils.PageChangeEvent(FindForm().Name, Utils.ButtonClicked.Back);
            EnableAllButtons();
        }

        protected void nextButton_Click(object sender, EventArgs e)
        {
            DisableAllButtons();
            Utils.PageChangeEvent(FindForm().Name, Utils.ButtonClicked.Next);
            EnableAllButtons();
        }

        /// <summary>
        /// The buttons are not enabled again here, because each Cancel branch in PageChangeEvent
        /// ends the application context.
        /// </summary>
        protected void cancelButton_Click(object sender, EventArgs e)
        {
            DisableAllButtons();
            Utils.PageChangeEvent(FindForm().Name, Utils.ButtonClicked.Cancel);
        }

        private void DisableAllButtons()
        {
            this.nextButton.Enabled = false;
            this.backButton.Enabled = false;
            this.cancelButton.Enabled = false;
        }

        private void EnableAllButtons()
        {
            this.nextButton.Enabled = true;
            this.backButton.Enabled = true;
            this.cancelButton.Enabled = true;
        }

        #endregion

        /// <summary>
        /// A page that is shown takes the bounds that PageChangeEvent saved from the page before
        /// it, so the wizard does not jump between pages.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            // CurrentDesktopBounds stays empty until the first page change, so the first page
            // keeps its own size and place.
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
            this.cancelButton = new System.Windows.Forms.Button();
            this.nextButton = new System.Windows.Forms.Button();
            this.backButton = new System.Windows.Forms.Button();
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
            this.BottomPanel.Panel2.Controls.Add(this.cancelButton);
            this.BottomPanel.Panel2.Controls.Add(this.nextButton);
            this.BottomPanel.Panel2.Controls.Add(this.backButton);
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
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            this.cancelButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.UseVisualStyleBackColor = true;
            this.cancelButton.Click += new System.EventHandler(this.cancelButton_Click);
            // 
            // nextButton
            // 
            resources.ApplyResources(this.nextButton, "nextButton");
            this.nextButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.nextButton.Name = "nextButton";
            this.nextButton.UseVisualStyleBackColor = true;
            this.nextButton.Click += new System.EventHandler(this.nextButton_Click);
            // 
            // backButton
            // 
            resources.ApplyResources(this.backButton, "backButton");
            this.backButton.ForeColor = System.Drawing.SystemColors.ControlText;
            this.backButton.Name = "backButton";
            this.backButton.UseVisualStyleBackColor = true;
            this.backButton.Click += new System.EventHandler(this.backButton_Click);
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
