/*
 * Shows a read-only table of mailing statistics with three rows (files, recipients and message
 * size), each giving a total, a per-message average and a maximum. The constructor stores the
 * caller's figures and turns off column sorting. The Load handler works out the averages and fills
 * the rows. The two grid handlers reset the current cell on mouse input, so clicks leave no cell
 * highlighted.
 */
using System;
using System.Windows.Forms;

namespace GarneNo.net {
    /// <summary>
    /// Form shows mailing statistics.
    /// </summary>
    public partial class StatisticsForm : Form {
        #region Fields & Constructor

        /// <summary>
        /// Totals and maxima come only from the constructor arguments, so their initial values
        /// never reach the grid.
        /// </summary>
        private int _CountFiles;
        private int _CountRecipients;
        private long _MessagesSize;
        private int _CountMessages;
        private int _MaxCountFiles = 0;
        private int _MaxCountRecipients = 0;
        private int _MaxMessageSize = 0;

        /// <summary>
        /// Constructor.
        /// </summary>
        public StatisticsForm(int countFiles, int maxCountFiles, int countRecipients, int maxCountRecipients, long messagesSize, int maxMessageSize, int countMessages) {
            // InitializeComponent must run first, because it creates the columns that the loop
            // below changes.
            InitializeComponent();
            _CountFiles = countFiles;
            _MaxCountFiles = maxCountFiles;
            _CountRecipients = countRecipients;
            _MaxCountRecipients = maxCountRecipients;
            _MessagesSize = messagesSize;
            _CountMessages = countMessages;
            _MaxMessageSize = maxMessageSize;

            foreach (DataGridViewColumn column in _StatisticsDataGridView.Columns) {
                column.SortMode = DataGridViewColumnSortMode.NotSortable;
            }
        }
        #endregion

        #region Event handlers

        private void StatisticsForm_Load(object sender, EventArgs e) {
            // With zero messages, the handler returns before adding any row, which leaves the grid
            // empty and avoids dividing by zero below.
            if (_CountMessages == 0) return;

            double countFiles = _CountFiles;
            double countRecipients = _CountRecipients;
            double countMessages = _CountMessages;
            long messagesSize = _MessagesSize;

            // Double division keeps fractions, so 7 files over 2 messages gives 3.5.
            double averageFile = countFiles / countMessages;
            double averageRecipient = countRecipients / countMessages;
            // Long division truncates, so 1000 bytes over 3 messages gives 333.
            long averageMessage = messagesSize / _CountMessages;

            // Cell indexes 0 to 3 follow the designer's column order: label, total, average,
            // maximum.
            int file = _StatisticsDataGridView.Rows.Add();
            _StatisticsDataGridView.Rows[file].Height = 30;
            _StatisticsDataGridView.Rows[file].Cells[0].Value = Resource.FilesText;
            _StatisticsDataGridView.Rows[file].Cells[1].Value = _CountFiles;
            _StatisticsDataGridView.Rows[file].Cells[2].Value = averageFile;
            _StatisticsDataGridView.Rows[file].Cells[3].Value = _MaxCountFiles;

            int recipient = _StatisticsDataGridView.Rows.Add();
            _StatisticsDataGridView.Rows[recipient].Height = 30;
            _StatisticsDataGridView.Rows[recipient].Cells[0].Value = Resource.RecipientsText;
            _StatisticsDataGridView.Rows[recipient].Cells[1].Value = _CountRecipients;
            _StatisticsDataGridView.Rows[recipient].Cells[2].Value = averageRecipient;
            _StatisticsDataGridView.Rows[recipient].Cells[3].Value = _MaxCountRecipients;

            int message = _StatisticsDataGridView.Rows.Add();
            _StatisticsDataGridView.Rows[message].Height = 30;
            _StatisticsDataGridView.Rows[message].Cells[0].Value = Resource.SizeMessageText;
            // Only this row stores formatted strings; the other rows store raw numbers.
            _StatisticsDataGridView.Rows[message].Cells[1].Value = InformationSizeFormatter.ToString(_MessagesSize);
            _StatisticsDataGridView.Rows[message].Cells[2].Value = InformationSizeFormatter.ToString(averageMessage);
            _StatisticsDataGridView.Rows[message].Cells[3].Value = InformationSizeFormatter.ToString(_MaxMessageSize);

            // Runs after every row is added, so the form opens with nothing selected.
            _StatisticsDataGridView.ClearSelection();
        }

        private void _StatisticsDataGridView_SelectionChanged(object sender, EventArgs e) {
            // Resets only while a mouse button is held, so selection changes made with the
            // keyboard are kept.
            if (Control.MouseButtons != MouseButtons.None) {
                ((DataGridView)sender).CurrentCell = null;
            }
        }

        /// <summary>
        /// Clears the current cell on every mouse press, whichever button is used.
        /// </summary>
        private void _StatisticsDataGridView_MouseDown(object sender, MouseEventArgs e) {
            ((DataGridView)sender).CurrentCell = null;
        }

        #endregion
    }
}
