/*
 * Shows the fields of a Columns object in a grid so the user can rename them, change widths,
 * toggle visibility and reorder them. The constructor adds one grid row per field in the same
 * order as columns.Fields, so row i always stands for Fields[i]. Each edit and each move is
 * written straight into that same Columns object as it happens, not when OK is pressed. OK only
 * checks that at least one row stays visible before closing with DialogResult.OK.
 */
using System.Windows.Forms;
using System;

namespace GarneNo.net
{
	public partial class ConfigColumnsForm : Form
	{
		private Columns _TableColumns;

		public ConfigColumnsForm(Columns columns)
		{
			InitializeComponent();
			// OK stays disabled when there are no fields, so an empty list cannot be confirmed.
			_OKButton.Enabled = false;
			TableColumns = columns;
			if (columns.Fields != null && columns.Fields.Count > 0)
			{
				for (int i = 0; i < columns.Fields.Count; i++)
				{
					int rowIndex = _ColumnsDataGridView.Rows.Add();
					// Cell order matters: CellEndEdit and _OKButton_Click read cells by position,
					// where 1, 2 and 3 are name, width and visible.
					_ColumnsDataGridView.Rows[rowIndex].Cells["FieldColumn"].Value = columns.Fields[i].UniqNameField;
					_ColumnsDataGridView.Rows[rowIndex].Cells["NameColumn"].Value = columns.Fields[i].Name;
					_ColumnsDataGridView.Rows[rowIndex].Cells["WidthColumn"].Value = columns.Fields[i].Width;
					_ColumnsDataGridView.Rows[rowIndex].Cells["VisibleColumn"].Value = columns.Fields[i].Visible;
				}
				var cellStyle = new DataGridViewCellStyle();
				cellStyle.BackColor = System.Drawing.Color.Gray;
				cellStyle.SelectionBackColor = System.Drawing.Color.Gray;
				_ColumnsDataGridView.Columns["FieldColumn"].DefaultCellStyle = cellStyle;
				_OKButton.Enabled = true;
			}
			// Starting at row 0 disables Up; Down is enabled only if a second row exists.
			_UpdateButtonState(0);
		}

		public Columns TableColumns
		{
			get
			{
				return _TableColumns;
			}
			set
			{
				_TableColumns = value;
			}
		}

		/// <summary>
		/// Moves the selected row up by taking the row above it out and reinserting it at the
		/// selected index. For example, with row 3 selected, row 2 goes to index 3 and the selected
		/// row ends at 2. Fields gets the same move, and then the two fields swap ColumnIndex so
		/// each position keeps its column index. Up is disabled on row 0, which keeps newIndex from
		/// reaching -1.
		/// </summary>
		private void _UpButton_Click(object sender, EventArgs e)
		{
			if (_ColumnsDataGridView.SelectedCells == null || _ColumnsDataGridView.SelectedCells.Count == 0) return;
			var oldIndex = _ColumnsDataGridView.SelectedCells[0].RowIndex;
			var newIndex = oldIndex - 1;
			var row = _ColumnsDataGridView.Rows[newIndex];
			_ColumnsDataGridView.Rows.Remove(row);
			_ColumnsDataGridView.Rows.Insert(oldIndex, row);
			var field = TableColumns.Fields[newIndex];
			TableColumns.Fields.Remove(field);
			TableColumns.Fields.Insert(oldIndex, field);
			_UpdateButtonState(newIndex);
			
			var oldCIndex = TableColumns.Fields[oldIndex].ColumnIndex;
			var newCIndex = TableColumns.Fields[newIndex].ColumnIndex;
			TableColumns.Fields[oldIndex].ColumnIndex = newCIndex;
			TableColumns.Fields[newIndex].ColumnIndex = oldCIndex;
		}

		/// <summary>
		/// Mirror of the Up move. For example, with row 1 selected in three rows, row 2 is
		/// reinserted at 1 and the selected row ends at 2.
		/// </summary>
		private void _DownButton_Click(object sender, EventArgs e)
		{
			if (_ColumnsDataGridView.SelectedCells == null || _ColumnsDataGridView.SelectedCells.Count == 0) return;
			var oldIndex = _ColumnsDataGridView.SelectedCells[0].RowIndex;
			var newIndex = oldIndex + 1;
			var row = _ColumnsDataGridView.Rows[newIndex];
			_ColumnsDataGridView.Rows.Remove(row);
			_ColumnsDataGridView.Rows.Insert(oldIndex, row);
			var field = TableColumns.Fields[newIndex];
			TableColumns.Fields.Remove(field);
			TableColumns.Fields.Insert(oldIndex, field);
			_UpdateButtonState(newIndex);

			var oldCIndex = TableColumns.Fields[oldIndex].ColumnIndex;
			var newCIndex = TableColumns.Fields[newIndex].ColumnIndex;
			TableColumns.Fields[oldIndex].ColumnIndex = newCIndex;
			TableColumns.Fields[newIndex].ColumnIndex = oldCIndex;
		}

		/// <summary>
		/// Also wired to CellEnter, so moving between cells with the keyboard updates the buttons
		/// too.
		/// </summary>
		private void _ColumnsDataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
		{
			_UpdateButtonState(e.RowIndex);
		}

		private void _UpdateButtonState(int selectedIndex)
		{
			_UpButton.Enabled = selectedIndex > 0;
			// Enabled only if a row follows selectedIndex. For example, with 4 rows and index 3, 4
			// > 4 is false.
			_DownButton.Enabled = _ColumnsDataGridView.Rows.Count > selectedIndex+1;
		}

		private void _ColumnsDataGridView_CellEndEdit(object sender, DataGridViewCellEventArgs e)
		{
			// Column 0 is read-only, so only name, width and visible edits reach here.
			switch (e.ColumnIndex)
			{
				case 1:
					TableColumns.Fields[e.RowIndex].Name = (string)_ColumnsDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
					break;
				case 2:
					if (_ColumnsDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == null)
					{
						// An emptied width cell is refilled with the field's current width.
						_ColumnsDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value = TableColumns.Fields[e.RowIndex].Width;
						break;
					}
					try
					{
						// The value is an int as loaded, but may be a string after editing. The
						// catch parses the string, and Width is left unchanged if parsing fails.
						var w = (int)_ColumnsDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
						TableColumns.Fields[e.RowIndex].Width = w;
					}
					catch 
					{
						int w;
						if (int.TryParse((string)_ColumnsDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value, out w))
							TableColumns.Fields[e.RowIndex].Width = w;
					}
					break;
				case 3:
					TableColumns.Fields[e.RowIndex].Visible = (bool)_ColumnsDataGridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
					break;
			}
		}

		private void _ColumnsDataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			var textBox = e.Control as TextBox;
			if (textBox == null) return;
			// Editing controls are reused between cells, so the handler is removed first. This
			// keeps it from stacking and keeps digit filtering off the name column.
			textBox.KeyPress -= WidthTextBox_KeyPress;
			if (_ColumnsDataGridView.CurrentCell.ColumnIndex == 2)
			{
				textBox.KeyPress += new KeyPressEventHandler(WidthTextBox_KeyPress);
			}
		}

		/// <summary>
		/// Lets through only digits and backspace (code 8); any other key is marked handled and
		/// dropped.
		/// </summary>
		private void WidthTextBox_KeyPress(object sender, KeyPressEventArgs e)
		{
			// number
			if (!char.IsDigit(e.KeyChar) && e.KeyChar != 8) e.Handled = true;
		}

		private void _OKButton_Click(object sender, EventArgs e)
		{
			// Counts hidden rows. A cell whose value cannot be cast to bool is skipped and not
			// counted.
			int i = 0;
			for (int k = 0; k < _ColumnsDataGridView.Rows.Count; k++)
			{
				try
				{
					bool isVisible = (bool)_ColumnsDataGridView.Rows[k].Cells[3].Value;
					if (!isVisible)
						i++;
				} 
				catch { }
			}
			// If every row is hidden, the dialog warns and stays open.
			if (i == _ColumnsDataGridView.Rows.Count)
			{
				MessageBox.Show(Resource.ColumnsIsEmptyText, Resource.CustomizingViewText, MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}
			DialogResult = DialogResult.OK;
			Close();
		}
	}
}
