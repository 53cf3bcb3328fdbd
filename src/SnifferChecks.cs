/*
 * Lists each missing prerequisite from Utils.DependenciesText as a "name: hint" line, rebuilt
 * every time the page becomes visible.
 */
using System;
using System.Collections;
using System.Text;
using System.Windows.Forms;

namespace SnapSetup
{
    /// <summary>
    /// Prerequisites page: each missing product of Utils.DependenciesText with its install hint.
    /// </summary>
    public class SnifferChecks : BaseScreen
    {
        private System.Windows.Forms.TextBox textBoxDependencies;

        public SnifferChecks() : base()
        {
            InitializeComponent();
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                // A new builder on each visit, so going back and forward shows each entry once
                // instead of appending to the last list.
                StringBuilder text = new StringBuilder();
                foreach (DictionaryEntry dependency in Utils.DependenciesText)
                {
                    // Lines follow the dictionary's own enumeration order.
                    text.AppendLine(dependency.Key + ": " + dependency.Value);
                }
                this.textBoxDependencies.Text = text.ToString();
            }
        }

        private void InitializeComponent()
        {
            this.textBoxDependencies = new System.Windows.Forms.TextBox();
            this.TopPanel.Panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBoxDependencies
            // 
            this.textBoxDependencies.Location = new System.Drawing.Point(12, 8);
            this.textBoxDependencies.Multiline = true;
            this.textBoxDependencies.Name = "textBoxDependencies";
            this.textBoxDependencies.ReadOnly = true;
            this.textBoxDependencies.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxDependencies.Size = new System.Drawing.Size(476, 222);
            // 
            // TopPanel.Panel2
            // 
            this.TopPanel.Panel2.Controls.Add(this.textBoxDependencies);
            // 
            // SnifferChecks
            // 
            this.Name = "SnifferChecks";
            this.Title.Text = "Prerequisites";
            this.SubTitle.Text = "These products are needed and were not found on this computer.";
            this.TopPanel.Panel2.ResumeLayout(false);
            this.TopPanel.Panel2.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
