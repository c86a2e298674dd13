namespace GarneNo.net.Wizard.Pages
{
    partial class ChoiceElement
    {
        private System.ComponentModel.IContainer components;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChoiceElement));
            this._GettingItemsProgressBar = new System.Windows.Forms.ProgressBar();
            this._GettingItemsProgressLabel = new System.Windows.Forms.Label();
            this._UpdatingListOfItemsButton = new System.Windows.Forms.Button();
            this._TitleOfListLabel = new System.Windows.Forms.Label();
            this._SelectedItemTextBox = new System.Windows.Forms.TextBox();
            this._NameOfSelectedItemLabel = new System.Windows.Forms.Label();
            this._SelectItemFromListButton = new System.Windows.Forms.Button();
            this._ItemsListBox = new System.Windows.Forms.ListBox();
            this._LogoPictureBox = new System.Windows.Forms.PictureBox();
            ((System.ComponentModel.ISupportInitialize)(this._LogoPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // _GettingItemsProgressBar
            // 
            resources.ApplyResources(this._GettingItemsProgressBar, "_GettingItemsProgressBar");
            this._GettingItemsProgressBar.Name = "_GettingItemsProgressBar";
            this._GettingItemsProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // _GettingItemsProgressLabel
            // 
            resources.ApplyResources(this._GettingItemsProgressLabel, "_GettingItemsProgressLabel");
            this._GettingItemsProgressLabel.AutoEllipsis = true;
            this._GettingItemsProgressLabel.BackColor = System.Drawing.SystemColors.Window;
            this._GettingItemsProgressLabel.ForeColor = System.Drawing.SystemColors.GrayText;
            this._GettingItemsProgressLabel.Name = "_GettingItemsProgressLabel";
            // 
            // _UpdatingListOfItemsButton
            // 
            resources.ApplyResources(this._UpdatingListOfItemsButton, "_UpdatingListOfItemsButton");
            this._UpdatingListOfItemsButton.Image = Resource.refresh_image;
            this._UpdatingListOfItemsButton.Name = "_UpdatingListOfItemsButton";
            this._UpdatingListOfItemsButton.TabStop = false;
            this._UpdatingListOfItemsButton.UseVisualStyleBackColor = true;
            this._UpdatingListOfItemsButton.Click += new System.EventHandler(this._UpdatingListOfItemsButton_Click);
            // 
            // _TitleOfListLabel
            // 
            resources.ApplyResources(this._TitleOfListLabel, "_TitleOfListLabel");
            this._TitleOfListLabel.AutoEllipsis = true;
            this._TitleOfListLabel.Name = "_TitleOfListLabel";
            // 
            // _SelectedItemTextBox
            // 
            resources.ApplyResources(this._SelectedItemTextBox, "_SelectedItemTextBox");
            this._SelectedItemTextBox.Name = "_SelectedItemTextBox";
            this._SelectedItemTextBox.TextChanged += new System.EventHandler(this._SelectedItemTextBox_TextChanged);
            // 
            // _NameOfSelectedItemLabel
            // 
            resources.ApplyResources(this._NameOfSelectedItemLabel, "_NameOfSelectedItemLabel");
            this._NameOfSelectedItemLabel.Name = "_NameOfSelectedItemLabel";
            // 
            // _SelectItemFromListButton
            // 
            resources.ApplyResources(this._SelectItemFromListButton, "_SelectItemFromListButton");
            this._SelectItemFromListButton.Image = Resource.long_right_arrow_image;
            this._SelectItemFromListButton.Name = "_SelectItemFromListButton";
            this._SelectItemFromListButton.Click += new System.EventHandler(this._SelectItemFromListButton_Click);
            // 
            // _ItemsListBox
            // 
            resources.ApplyResources(this._ItemsListBox, "_ItemsListBox");
            this._ItemsListBox.Name = "_ItemsListBox";
            this._ItemsListBox.Sorted = true;
            this._ItemsListBox.SelectedIndexChanged += new System.EventHandler(this._ItemsListBox_SelectedIndexChanged);
            this._ItemsListBox.DoubleClick += new System.EventHandler(this._ItemsListBox_DoubleClick);
            // 
            // _LogoPictureBox
            // 
            resources.ApplyResources(this._LogoPictureBox, "_LogoPictureBox");
            this._LogoPictureBox.Name = "_LogoPictureBox";
            this._LogoPictureBox.TabStop = false;
            this._LogoPictureBox.Image = Resource.logo_Microsoft_SQL_Server_Image;
            // 
            // ChoiceElement
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._LogoPictureBox);
            this.Controls.Add(this._GettingItemsProgressBar);
            this.Controls.Add(this._GettingItemsProgressLabel);
            this.Controls.Add(this._UpdatingListOfItemsButton);
            this.Controls.Add(this._TitleOfListLabel);
            this.Controls.Add(this._SelectedItemTextBox);
            this.Controls.Add(this._NameOfSelectedItemLabel);
            this.Controls.Add(this._SelectItemFromListButton);
            this.Controls.Add(this._ItemsListBox);
            this.Name = "ChoiceElement";
            this.Load += new System.EventHandler(this.ChoiceElement_Load);
            this.Controls.SetChildIndex(this._ItemsListBox, 0);
            this.Controls.SetChildIndex(this._SelectItemFromListButton, 0);
            this.Controls.SetChildIndex(this._NameOfSelectedItemLabel, 0);
            this.Controls.SetChildIndex(this._SelectedItemTextBox, 0);
            this.Controls.SetChildIndex(this._TitleOfListLabel, 0);
            this.Controls.SetChildIndex(this._UpdatingListOfItemsButton, 0);
            this.Controls.SetChildIndex(this._GettingItemsProgressLabel, 0);
            this.Controls.SetChildIndex(this._GettingItemsProgressBar, 0);
            this.Controls.SetChildIndex(this._LogoPictureBox, 0);
            ((System.ComponentModel.ISupportInitialize)(this._LogoPictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        protected System.Windows.Forms.Label _TitleOfListLabel;
        protected System.Windows.Forms.Label _NameOfSelectedItemLabel;
        protected System.Windows.Forms.ProgressBar _GettingItemsProgressBar;
        protected System.Windows.Forms.Label _GettingItemsProgressLabel;
        protected System.Windows.Forms.Button _UpdatingListOfItemsButton;
        protected System.Windows.Forms.TextBox _SelectedItemTextBox;
        protected System.Windows.Forms.Button _SelectItemFromListButton;
        protected System.Windows.Forms.ListBox _ItemsListBox;
        private System.Windows.Forms.PictureBox _LogoPictureBox;
    }
}
