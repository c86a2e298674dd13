using System;
using System.Drawing;
using System.Windows.Forms;

namespace GarneNo.net
{
    /// <summary>
    /// Выбор базы данных сервера для выборки архива; рабочая база выбрана заранее и помечена
    /// </summary>
    public class SelectionDatabaseForm : Form
    {
        readonly ListBox _DatabasesListBox;

        public SelectionDatabaseForm(string workingDatabase, string[] databases)
        {
            Text = Resource.SelectionDatabaseFormText;
            ClientSize = new Size(320, 300);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            Label label = new Label { Text = String.Format(Resource.WorkingDatabaseText, workingDatabase), AutoEllipsis = true };
            label.SetBounds(8, 8, 304, 18);
            _DatabasesListBox = new ListBox { IntegralHeight = false, Sorted = true };
            _DatabasesListBox.SetBounds(8, 30, 304, 224);
            _DatabasesListBox.Items.AddRange(databases);
            _DatabasesListBox.SelectedItem = workingDatabase;
            Button okButton = new Button { Text = "OK", DialogResult = DialogResult.OK };
            okButton.SetBounds(146, 266, 80, 25);
            Button cancelButton = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel };
            cancelButton.SetBounds(232, 266, 80, 25);
            okButton.Enabled = _DatabasesListBox.SelectedItem != null;
            _DatabasesListBox.SelectedIndexChanged += (s, e) => okButton.Enabled = _DatabasesListBox.SelectedItem != null;
            _DatabasesListBox.DoubleClick += (s, e) => { if (okButton.Enabled) DialogResult = DialogResult.OK; };

            Controls.AddRange(new Control[] { label, _DatabasesListBox, okButton, cancelButton });
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        /// <summary>
        /// Выбранная база данных
        /// </summary>
        public string SelectedDatabase
        {
            get { return (string)_DatabasesListBox.SelectedItem; }
        }
    }
}
