namespace GarneNo.net.Wizard.Pages
{
    partial class ConnectingDatabaseServerPage
    {
        private System.ComponentModel.IContainer components;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConnectingDatabaseServerPage));
            this._AuthenticationParametersGroupBox = new System.Windows.Forms.GroupBox();
            this._ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this._ErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            ((System.ComponentModel.ISupportInitialize)(this._ErrorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // _UpdatingListOfItemsButton
            // 
            this._UpdatingListOfItemsButton.Click += new System.EventHandler(this._UpdatingListOfItemsButton_Click);
            // 
            // _SelectedItemTextBox
            // 
            this._SelectedItemTextBox.TextChanged += new System.EventHandler(this._SelectedItemTextBox_TextChanged);
            // 
            // _AuthenticationParametersGroupBox
            // 
            resources.ApplyResources(this._AuthenticationParametersGroupBox, "_AuthenticationParametersGroupBox");
            this._AuthenticationParametersGroupBox.Name = "_AuthenticationParametersGroupBox";
            this._AuthenticationParametersGroupBox.TabStop = false;
            // 
            // _ErrorProvider
            // 
            this._ErrorProvider.ContainerControl = this;
            // 
            // ConnectingDatabaseServerPage
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this._AuthenticationParametersGroupBox);
            this.Name = "ConnectingDatabaseServerPage";
            this.PageTitleImage = Resource.database_pipes;
            this.ShowPage += new Foss.FUIS.Wizard.Page.ShowEventHandler(this.Connect_ShowPage);
            this.ResetPage += new System.EventHandler(this.Connect_ResetPage);
            this.ValidatePage += new System.ComponentModel.CancelEventHandler(this.Connect_ValidatePage);
            this.Controls.SetChildIndex(this._ItemsListBox, 0);
            this.Controls.SetChildIndex(this._SelectItemFromListButton, 0);
            this.Controls.SetChildIndex(this._NameOfSelectedItemLabel, 0);
            this.Controls.SetChildIndex(this._SelectedItemTextBox, 0);
            this.Controls.SetChildIndex(this._TitleOfListLabel, 0);
            this.Controls.SetChildIndex(this._UpdatingListOfItemsButton, 0);
            this.Controls.SetChildIndex(this._GettingItemsProgressLabel, 0);
            this.Controls.SetChildIndex(this._GettingItemsProgressBar, 0);
            this.Controls.SetChildIndex(this._AuthenticationParametersGroupBox, 0);
            ((System.ComponentModel.ISupportInitialize)(this._ErrorProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.GroupBox _AuthenticationParametersGroupBox;
        private System.Windows.Forms.ToolTip _ToolTip;
        private System.Windows.Forms.ErrorProvider _ErrorProvider;
    }
}
