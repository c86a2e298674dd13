namespace GarneNo.net {
    partial class StatisticsForm {
        
        /// <summary>
        /// Требуется переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        
        /// <summary>
        /// Load fills cells by index 0 to 3, so the columns must stay in this order: empty, total,
        /// average, maximum.
        /// </summary>
        private System.Windows.Forms.DataGridView _StatisticsDataGridView;
        private System.Windows.Forms.DataGridViewTextBoxColumn _EmptyColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _TotalColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _AverageColumn;
        private System.Windows.Forms.DataGridViewTextBoxColumn _MaximallyColumn;

        /// <summary>
        /// Disposing components also disposes anything the designer added to that container.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StatisticsForm));
            this._StatisticsDataGridView = new System.Windows.Forms.DataGridView();
            this._EmptyColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._TotalColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._AverageColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._MaximallyColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this._StatisticsDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // _StatisticsDataGridView
            // 
            this._StatisticsDataGridView.AllowUserToAddRows = false;
            this._StatisticsDataGridView.AllowUserToDeleteRows = false;
            this._StatisticsDataGridView.AllowUserToResizeColumns = false;
            this._StatisticsDataGridView.AllowUserToResizeRows = false;
            this._StatisticsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._StatisticsDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._EmptyColumn,
            this._TotalColumn,
            this._AverageColumn,
            this._MaximallyColumn});
            resources.ApplyResources(this._StatisticsDataGridView, "_StatisticsDataGridView");
            this._StatisticsDataGridView.MultiSelect = false;
            this._StatisticsDataGridView.Name = "_StatisticsDataGridView";
            this._StatisticsDataGridView.ReadOnly = true;
            this._StatisticsDataGridView.RowHeadersVisible = false;
            this._StatisticsDataGridView.SelectionChanged += new System.EventHandler(this._StatisticsDataGridView_SelectionChanged);
            this._StatisticsDataGridView.MouseDown += new System.Windows.Forms.MouseEventHandler(this._StatisticsDataGridView_MouseDown);
            // 
            // _EmptyColumn
            // 
            resources.ApplyResources(this._EmptyColumn, "_EmptyColumn");
            this._EmptyColumn.Name = "_EmptyColumn";
            this._EmptyColumn.ReadOnly = true;
            // 
            // _TotalColumn
            // 
            resources.ApplyResources(this._TotalColumn, "_TotalColumn");
            this._TotalColumn.Name = "_TotalColumn";
            this._TotalColumn.ReadOnly = true;
            // 
            // _AverageColumn
            // 
            resources.ApplyResources(this._AverageColumn, "_AverageColumn");
            this._AverageColumn.Name = "_AverageColumn";
            this._AverageColumn.ReadOnly = true;
            // 
            // _MaximallyColumn
            // 
            resources.ApplyResources(this._MaximallyColumn, "_MaximallyColumn");
            this._MaximallyColumn.Name = "_MaximallyColumn";
            this._MaximallyColumn.ReadOnly = true;
            // 
            // StatisticsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._StatisticsDataGridView);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "StatisticsForm";
            this.Load += new System.EventHandler(this.StatisticsForm_Load);
            ((System.ComponentModel.ISupportInitialize)(this._StatisticsDataGridView)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
