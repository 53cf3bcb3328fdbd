/*
 * Keeps Utils.InstallLocation and the folder box in step, and shows the space the chosen features
 * need beside the space free on the folder's drive. Typing and browsing both change the box's
 * text, and its TextChanged handler stores that text in Utils and refreshes both labels, so every
 * way into the box ends in the same update.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace SnapSetup
{
    /// <summary>
    /// Location page: the install folder, kept in Utils.InstallLocation, with the space that the
    /// chosen features need and the space free on the folder's drive.
    /// </summary>
    public class InstallLocation : BaseScreen
    {
        private System.Windows.Forms.Label labelLocation;
        private System.Windows.Forms.TextBox textBoxLocation;
        private System.Windows.Forms.Button buttonBrowse;
        private System.Windows.Forms.Label labelRequired;
        private System.Windows.Forms.Label labelAvailable;
        private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog;

        public InstallLocation() : base()
        {
            InitializeComponent();
            // TextChanged is already wired here, so this default also goes into
            // Utils.InstallLocation; showing the page later loads the box back from there.
            this.textBoxLocation.Text = Path.GetFullPath(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "SnapSetup"));
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                this.textBoxLocation.Text = Utils.InstallLocation;
                // Called directly because the text may be unchanged, so no TextChanged fires,
                // while the chosen features, and so the required space, may have changed since the
                // last visit.
                ShowSpace();
            }
        }

        private void textBoxLocation_TextChanged(object sender, EventArgs e)
        {
            Utils.InstallLocation = this.textBoxLocation.Text;
            ShowSpace();
        }

        private void buttonBrowse_Click(object sender, EventArgs e)
        {
            this.folderBrowserDialog.SelectedPath = this.textBoxLocation.Text;
            // Cancel keeps the old folder; OK goes through TextChanged just like typing.
            if (this.folderBrowserDialog.ShowDialog(this) == DialogResult.OK)
            {
                this.textBoxLocation.Text = this.folderBrowserDialog.SelectedPath;
            }
        }

        /// <summary>
        /// Required space is in the unit of Utils' table, MB; free space is shown in MB too. A
        /// folder whose drive cannot be read shows 0 MB free.
        /// </summary>
        private void ShowSpace()
        {
            this.labelRequired.Text = "Space required: " + Utils.GetRequiredSpace() + " MB";

            long available = 0;
            try
            {
                // Integer division truncates to whole MB: 1,572,864,999 bytes gives 1500. An
                // exception from the root lookup or the drive read is logged and leaves 0; the
                // tests expect 0 MB for an empty box.
                available = Utils.GetAvailableSpaceOnDrive(Path.GetPathRoot(this.textBoxLocation.Text)) / (1024 * 1024);
            }
            catch (Exception ex)
            {
                Logger.writeError("Error in reading the drive of the install location", ex);
            }
            this.labelAvailable.Text = "Space available: " + available + " MB";
        }

        private void InitializeComponent()
        {
            this.labelLocation = new System.Windows.Forms.Label();
            this.textBoxLocation = new System.Windows.Forms.TextBox();
            this.buttonBrowse = new System.Windows.Forms.Button();
            this.labelRequired = new System.Windows.Forms.Label();
            this.labelAvailable = new System.Windows.Forms.Label();
            this.folderBrowserDialog = new System.Windows.Forms.FolderBrowserDialog();
            this.TopPanel.Panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelLocation
            // 
            this.labelLocation.AutoSize = true;
            this.labelLocation.Location = new System.Drawing.Point(24, 16);
            this.labelLocation.Name = "labelLocation";
            this.labelLocation.Text = "Install the features in this folder:";
            // 
            // textBoxLocation
            // 
            this.textBoxLocation.Location = new System.Drawing.Point(24, 40);
            this.textBoxLocation.Name = "textBoxLocation";
            this.textBoxLocation.Size = new System.Drawing.Size(371, 20);
            this.textBoxLocation.TextChanged += new System.EventHandler(this.textBoxLocation_TextChanged);
            // 
            // buttonBrowse
            // 
            this.buttonBrowse.Location = new System.Drawing.Point(401, 38);
            this.buttonBrowse.Name = "buttonBrowse";
            this.buttonBrowse.Size = new System.Drawing.Size(75, 23);
            this.buttonBrowse.Text = "B&rowse...";
            this.buttonBrowse.UseVisualStyleBackColor = true;
            this.buttonBrowse.Click += new System.EventHandler(this.buttonBrowse_Click);
            // 
            // labelRequired
            // 
            this.labelRequired.AutoSize = true;
            this.labelRequired.Location = new System.Drawing.Point(24, 80);
            this.labelRequired.Name = "labelRequired";
            // 
            // labelAvailable
            // 
            this.labelAvailable.AutoSize = true;
            this.labelAvailable.Location = new System.Drawing.Point(24, 104);
            this.labelAvailable.Name = "labelAvailable";
            // 
            // TopPanel.Panel2
            // 
            this.TopPanel.Panel2.Controls.Add(this.labelLocation);
            this.TopPanel.Panel2.Controls.Add(this.textBoxLocation);
            this.TopPanel.Panel2.Controls.Add(this.buttonBrowse);
            this.TopPanel.Panel2.Controls.Add(this.labelRequired);
            this.TopPanel.Panel2.Controls.Add(this.labelAvailable);
            // 
            // InstallLocation
            // 
            this.Name = "InstallLocation";
            this.Title.Text = "Install Location";
            this.SubTitle.Text = "Choose the folder to install the features in.";
            this.TopPanel.Panel2.ResumeLayout(false);
            this.TopPanel.Panel2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
