/*
 * Turns the three feature check boxes into the FeatureList bitmask kept in
 * Utils.FeaturesToInstall; which boxes appear depends on Utils.VisibleScenarios.
 */
using System;
using System.Windows.Forms;

namespace SnapSetup
{
    /// <summary>
    /// Feature page: a check box for each feature that Utils.VisibleScenarios allows.
    /// </summary>
    public class ScenarioSelector : BaseScreen
    {
        private System.Windows.Forms.CheckBox checkBoxCJ;
        private System.Windows.Forms.CheckBox checkBoxCRG;
        private System.Windows.Forms.CheckBox checkBoxBDL;

        public ScenarioSelector() : base()
        {
            InitializeComponent();
            // VisibleScenarios is read only once, when the page is built. A hidden box can still
            // be checked from code, and its bit still counts in checkBox_CheckedChanged.
            this.checkBoxCJ.Visible = (Utils.VisibleScenarios & (int)FeatureList.CJ) != 0;
            this.checkBoxCRG.Visible = (Utils.VisibleScenarios & (int)FeatureList.CRG) != 0;
            this.checkBoxBDL.Visible = (Utils.VisibleScenarios & (int)FeatureList.BDL) != 0;
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible) checkBox_CheckedChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Next strips the installed bits from Utils.FeaturesToInstall, so the bits are taken from
        /// the check boxes again whenever they change and whenever the page is shown.
        /// </summary>
        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            // For example, CJ and BDL checked give 1 | 64 = 65; nothing checked gives 0.
            Utils.FeaturesToInstall = (this.checkBoxCJ.Checked ? (int)FeatureList.CJ : 0)
                | (this.checkBoxCRG.Checked ? (int)FeatureList.CRG : 0)
                | (this.checkBoxBDL.Checked ? (int)FeatureList.BDL : 0);
        }

        private void InitializeComponent()
        {
            this.checkBoxCJ = new System.Windows.Forms.CheckBox();
            this.checkBoxCRG = new System.Windows.Forms.CheckBox();
            this.checkBoxBDL = new System.Windows.Forms.CheckBox();
            this.TopPanel.Panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // checkBoxCJ
            // 
            this.checkBoxCJ.AutoSize = true;
            this.checkBoxCJ.Location = new System.Drawing.Point(24, 16);
            this.checkBoxCJ.Name = "checkBoxCJ";
            this.checkBoxCJ.Text = "Customer Journal";
            this.checkBoxCJ.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // checkBoxCRG
            // 
            this.checkBoxCRG.AutoSize = true;
            this.checkBoxCRG.Location = new System.Drawing.Point(24, 44);
            this.checkBoxCRG.Name = "checkBoxCRG";
            this.checkBoxCRG.Text = "Custom Report Generator";
            this.checkBoxCRG.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // checkBoxBDL
            // 
            this.checkBoxBDL.AutoSize = true;
            this.checkBoxBDL.Location = new System.Drawing.Point(24, 72);
            this.checkBoxBDL.Name = "checkBoxBDL";
            this.checkBoxBDL.Text = "Business Data Lookup";
            this.checkBoxBDL.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // TopPanel.Panel2
            // 
            this.TopPanel.Panel2.Controls.Add(this.checkBoxCJ);
            this.TopPanel.Panel2.Controls.Add(this.checkBoxCRG);
            this.TopPanel.Panel2.Controls.Add(this.checkBoxBDL);
            // 
            // ScenarioSelector
            // 
            this.Name = "ScenarioSelector";
            this.Title.Text = "Features";
            this.SubTitle.Text = "Choose the features to install. Installed features that you clear are removed.";
            this.TopPanel.Panel2.ResumeLayout(false);
            this.TopPanel.Panel2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
