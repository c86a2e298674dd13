/*
 * A closing wizard page with no controls of its own: InitializeComponent applies its resources,
 * marks it Finished and gives it the exterior page layout.
 */
using System.Windows.Forms;

using Foss.FUIS.Wizard;

namespace GarneNo.net.Wizard.Pages
{
    public class FinishPage : Page
    {
        private System.ComponentModel.IContainer components;

        #region Конструктор
        public FinishPage()
        {
            InitializeComponent();
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FinishPage));
            this.SuspendLayout();
            // 
            // FinishPage
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Finished = true;
            this.Name = "FinishPage";
            this.PageLayout = PageLayout.Exterior;
            this.ResumeLayout(false);
        }
    }
}
