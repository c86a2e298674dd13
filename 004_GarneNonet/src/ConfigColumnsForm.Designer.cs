namespace GarneNo.net
{
	partial class ConfigColumnsForm
	{
		/// <summary>
		/// Variable designer yang diperlukan.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Membersihkan sumber daya yang digunakan.
		/// </summary>
		/// <param name="disposing">true jika sumber daya terkelola harus dibuang; false jika tidak.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Kode yang dihasilkan Desainer Komponen

		/// <summary>
		/// Metode yang diperlukan untuk dukungan Desainer - jangan ubah
		/// isi metode ini dengan editor kode.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigColumnsForm));
			this._CancelButton = new System.Windows.Forms.Button();
			this._OKButton = new System.Windows.Forms.Button();
			this._ColumnsDataGridView = new System.Windows.Forms.DataGridView();
			this.FieldColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.NameColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.WidthColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.VisibleColumn = new System.Windows.Forms.DataGridViewCheckBoxColumn();
			this._UpButton = new System.Windows.Forms.Button();
			this._DownButton = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this._ColumnsDataGridView)).BeginInit();
			this.SuspendLayout();
			// 
			// _CancelButton
			// 
			resources.ApplyResources(this._CancelButton, "_CancelButton");
			this._CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._CancelButton.Name = "_CancelButton";
			this._CancelButton.UseVisualStyleBackColor = true;
			// 
			// _OKButton
			// 
			resources.ApplyResources(this._OKButton, "_OKButton");
			this._OKButton.Name = "_OKButton";
			this._OKButton.UseVisualStyleBackColor = true;
			this._OKButton.Click += new System.EventHandler(this._OKButton_Click);
			// 
			// _ColumnsDataGridView
			// 
			this._ColumnsDataGridView.AllowUserToAddRows = false;
			this._ColumnsDataGridView.AllowUserToDeleteRows = false;
			this._ColumnsDataGridView.AllowUserToOrderColumns = true;
			this._ColumnsDataGridView.AllowUserToResizeRows = false;
			resources.ApplyResources(this._ColumnsDataGridView, "_ColumnsDataGridView");
			this._ColumnsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this._ColumnsDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.FieldColumn,
            this.NameColumn,
            this.WidthColumn,
            this.VisibleColumn});
			this._ColumnsDataGridView.Name = "_ColumnsDataGridView";
			this._ColumnsDataGridView.RowHeadersVisible = false;
			this._ColumnsDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
			this._ColumnsDataGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this._ColumnsDataGridView_CellClick);
			this._ColumnsDataGridView.CellEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this._ColumnsDataGridView_CellClick);
			this._ColumnsDataGridView.CellEndEdit += new System.Windows.Forms.DataGridViewCellEventHandler(this._ColumnsDataGridView_CellEndEdit);
			this._ColumnsDataGridView.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this._ColumnsDataGridView_EditingControlShowing);
			// 
			// FieldColumn
			// 
			resources.ApplyResources(this.FieldColumn, "FieldColumn");
			this.FieldColumn.Name = "FieldColumn";
			this.FieldColumn.ReadOnly = true;
			// 
			// NameColumn
			// 
            this.NameColumn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
			resources.ApplyResources(this.NameColumn, "NameColumn");
			this.NameColumn.Name = "NameColumn";
			// 
			// WidthColumn
			// 
			resources.ApplyResources(this.WidthColumn, "WidthColumn");
			this.WidthColumn.Name = "WidthColumn";
			// 
			// VisibleColumn
			// 
			resources.ApplyResources(this.VisibleColumn, "VisibleColumn");
			this.VisibleColumn.Name = "VisibleColumn";
			// 
			// _UpButton
			// 
			resources.ApplyResources(this._UpButton, "_UpButton");
			this._UpButton.Name = "_UpButton";
			this._UpButton.UseVisualStyleBackColor = true;
			this._UpButton.Click += new System.EventHandler(this._UpButton_Click);
			// 
			// _DownButton
			// 
			resources.ApplyResources(this._DownButton, "_DownButton");
			this._DownButton.Name = "_DownButton";
			this._DownButton.UseVisualStyleBackColor = true;
			this._DownButton.Click += new System.EventHandler(this._DownButton_Click);
			// 
			// ConfigColumnsForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this._CancelButton;
			this.Controls.Add(this._DownButton);
			this.Controls.Add(this._UpButton);
			this.Controls.Add(this._ColumnsDataGridView);
			this.Controls.Add(this._OKButton);
			this.Controls.Add(this._CancelButton);
			this.Name = "ConfigColumnsForm";
			((System.ComponentModel.ISupportInitialize)(this._ColumnsDataGridView)).EndInit();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Button _CancelButton;
		private System.Windows.Forms.Button _OKButton;
		private System.Windows.Forms.DataGridView _ColumnsDataGridView;
		private System.Windows.Forms.Button _UpButton;
		private System.Windows.Forms.Button _DownButton;
		private System.Windows.Forms.DataGridViewTextBoxColumn FieldColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn NameColumn;
		private System.Windows.Forms.DataGridViewTextBoxColumn WidthColumn;
		private System.Windows.Forms.DataGridViewCheckBoxColumn VisibleColumn;
	}
}
