/*
 * Drives the program's main window, its details, statistics and column-settings dialogs and its
 * CSV helpers against a MariaDB database that Seed drops, recreates and fills once per run. Each
 * UI test builds the main window through MainForm, which removes the saved column files and clears
 * the filter so that both seeded messages are listed. It then calls private handlers by reflection
 * inside RunUi, and the windows those handlers open are checked and closed in the onWindow
 * callback. Expected values are traced by hand from the seed rows, and display texts are read from
 * the program's resources through R rather than written out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using GarneNo.net;
using Xunit;
using static Tests.GarneNoUi;

namespace Tests.GarneNoDetails
{
    // GarneNo.net's details, copy, CSV, statistics and column settings against MariaDB (127.0.0.1:3306, user garneno), run under Xvfb (DISPLAY).
    public class GarneNoDetailsTests
    {
        /// <summary>
        /// Seed drops and recreates the database this string names, so any data kept there is lost
        /// on each run.
        /// </summary>
        static readonly string Cs = "Server=127.0.0.1;Port=3306;Database=garneno_details_tests;Uid=garneno;Pwd=garneno;SslMode=None;CharSet=utf8mb4";
        /// <summary>
        /// The program's column files are deleted and read back in the folder of its assembly, so
        /// the tests work on them there.
        /// </summary>
        static readonly string ExeFolder = Path.GetDirectoryName(typeof(GarneNoForm).Assembly.Location);
        /// <summary>
        /// Seeding runs as this field's initializer; reading Seeded in MainForm forces that
        /// initialization before any window queries the database.
        /// </summary>
        static readonly object Seeded = Seed();

        static object Seed()
        {
            // The drop and create go through a connection without the Database key, since a
            // connection cannot open in a database that does not exist yet.
            Exec(Cs.Replace("Database=garneno_details_tests;", ""), "DROP DATABASE IF EXISTS garneno_details_tests; CREATE DATABASE garneno_details_tests CHARACTER SET utf8mb4");
            Exec(Cs, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema", "mysql.sql")));
            // Message 1 (IN0001, priority H, 1000 bytes, RECPNUMBER 2, FILENUMBER 2) and message 2
            // (IN0002, priority L, 3000 bytes, RECPNUMBER 3, FILENUMBER 1) both come from X400
            // entry 1. Message 1 goes to Ivanov on DIR1 and Petrov on DIR2, with queue times in
            // QUEUEREPORTS. In REPORTS, Ivanov has entries with third value 1 and 2, and Petrov
            // has one entry with code 5.
            Exec(Cs, "INSERT INTO X400 (ID, FULLADDRESS) VALUES (1, 'PN=Sender O=Alpha'), (2, 'PN=Ivanov O=Beta'), (3, 'PN=Petrov O=Beta'), (4, 'PN=Sidorov O=Gamma');" +
                "INSERT INTO MESSAGES (ID, MESSAGEIN, IT, ST, X400, FIRST_HOST, PR, TH, SIZEOFMESS, RECPNUMBER, FILENUMBER, FROM_HOST, MESS_TYPE, RT) VALUES " +
                "(1, 'IN0001', 20240315123000, 20240315120000, 1, 'HOSTA', 'H', 'Report', 1000, 2, 2, 'HOSTB', 'P22', 3), " +
                "(2, 'IN0002', 20240316080000, 20240316075900, 1, 'HOSTA', 'L', 'Plan', 3000, 3, 1, 'HOSTC', 'P2', 1);" +
                "INSERT INTO RECIPIENTS VALUES (1, 2, 'DIR1'), (1, 3, 'DIR2'), (2, 2, 'DIR1'), (2, 3, 'DIR1'), (2, 4, 'DIR3');" +
                "INSERT INTO QUEUEREPORTS VALUES (1, 'DIR1', 20240315123500), (1, 'DIR2', 20240315124000);" +
                "INSERT INTO REPORTS VALUES (1, 2, 1, 0, 20240315130000), (1, 3, 1, 5, 20240315130500), (1, 2, 2, 0, 20240315140000), (2, 2, 1, 0, 20240316090000);" +
                "INSERT INTO FILELIST VALUES (1, 'a.txt', 600, 20240315110000), (1, 'b.doc', 400, 20240315110500), (2, 'c.pdf', 3000, 20240316070000)");
            // The null only marks that Seed ran; MainForm asserts it.
            return null;
        }

        /// <summary>
        /// The name must be unique among the type's methods, or GetMethod throws
        /// AmbiguousMatchException; exceptions from the called method arrive wrapped in
        /// TargetInvocationException, which RunUi unwraps.
        /// </summary>
        static object Call(object target, string name, params object[] args) =>
            target.GetType().GetMethod(name, Any).Invoke(target, args);

        /// <summary>
        /// Depth first, each control before its own children, so nested panels of a window are
        /// searched too.
        /// </summary>
        static IEnumerable<Control> All(Control control) => control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));

        /// <summary>
        /// The message lists the window's type, title and every control's text, so a failing test
        /// shows which window appeared.
        /// </summary>
        static Exception Unexpected(Form form) =>
            new Exception("unexpected window " + form.GetType().Name + ": " + form.Text + " " + string.Join(" ", All(form).Select(c => c.Text)));

        // The main window with the messages the default filter lists, as the program fills it.
        static GarneNoForm MainForm(bool advanced)
        {
            // Reading the field makes sure the class's static initialization, and with it Seed,
            // has run.
            Assert.Null(Seeded);
            // With both files gone, every test starts from the program's default columns in either
            // mode; File.Delete does nothing when a file is missing.
            File.Delete(Path.Combine(ExeFolder, "TblMsg.xml"));
            File.Delete(Path.Combine(ExeFolder, "TblMsgAdv.xml"));
            GarneNoForm form = new GarneNoForm(DataBaseType.MySQL, Cs);
            // The filter starts with the last conditions kept by the program: all messages are wanted here.
            foreach (CheckBox box in All((Control)Get(form, "_FilterForm")).OfType<CheckBox>())
                box.Checked = false;
            // The mode goes into the private field after construction, and _FillDataGrid then
            // fills the grid with the cleared filter in that mode.
            form.GetType().GetField("_AdvancedMode", Any).SetValue(form, advanced);
            Call(form, "_FillDataGrid");
            return form;
        }

        static DataGridView Grid(object form, string name = "_DataGridView") => (DataGridView)Get(form, name);

        /// <summary>
        /// Convert.ToString turns null and DBNull into "", so a missing value shows as an empty
        /// field between the "|" separators.
        /// </summary>
        static string[] Rows(DataGridView grid, params string[] columns) =>
            grid.Rows.Cast<DataGridViewRow>().Select(r => string.Join("|", columns.Select(c => Convert.ToString(r.Cells[c].Value, CultureInfo.InvariantCulture)))).ToArray();

        [Fact]
        public void OpenShowsFilesAndRecipientsOfTheMessage()
        {
            // Ivanov is queued on DIR1 at 12:35, delivered at 13:00 and read at 14:00. Petrov is
            // queued on DIR2 at 12:40, has a report with code 5, and has no reading report, so
            // ERCODE and RTP stay empty.
            string[] recipients = {
                "PN=Ivanov O=Beta|DIR1|20240315123500|" + R("DeliveryReadingText") + "|" + R("ItIsDeliveredText") + "|20240315130000|" + R("ItIsReadText") + "|20240315140000",
                "PN=Petrov O=Beta|DIR2|20240315124000|" + R("DeliveryReadingText") + "|" + R("ItIsNotDeliveredText") + " (5)|20240315130500||" };
            // The same double-click opens DetailedForm in normal mode and AdvancedDetailedForm in
            // advanced mode, and both are checked on the same grids.
            foreach (bool advanced in new[] { false, true })
            {
                Form opened = null;
                RunUi(() =>
                {
                    using (GarneNoForm main = MainForm(advanced))
                    {
                        DataGridView grid = Grid(main);
                        // The grid is not ordered by ID (IN0002 comes first in the CSV test), so
                        // the row is looked up by its message number.
                        int row = grid.Rows.Cast<DataGridViewRow>().First(r => (string)r.Cells["MESSAGEIN"].Value == "IN0001").Index;
                        Call(main, "_DataGridView_CellDoubleClick", grid, new DataGridViewCellEventArgs(1, row));
                    }
                }, form =>
                {
                    if (!(form is DetailedForm || form is AdvancedDetailedForm)) throw Unexpected(form);
                    opened = form;
                    // The title is "IN=" followed by the message's MESSAGEIN.
                    Assert.Equal("IN=IN0001", form.Text);
                    Assert.Equal(new[] { "a.txt|600|20240315110000", "b.doc|400|20240315110500" }, Rows(Grid(form, "_FilesDataGridView"), "FILENAME", "FSIZE", "FTIME"));
                    DataGridView recipientGrid = Grid(form, "_RecipientsDataGridView");
                    Assert.Equal(recipients, Rows(recipientGrid, "FULLADDRESS", "DIR", "XT", "RT", "RCODE", "RTR", "ERCODE", "RTP"));
                    // The cell's value stays the number 20240315130000, while its formatted value
                    // is the date shown in the window.
                    Assert.Equal("2024/03/15 13:00:00", recipientGrid.Rows[0].Cells["RTR"].FormattedValue);
                    // The advanced form also shows priority H as the high-priority text, IT as a
                    // date and FILENUMBER 2 as the attachment count.
                    if (advanced)
                        Assert.Equal(R("PriorityHighText") + "|2024/03/15 12:30:00|2", string.Join("|", ((TextBox)Get(form, "_PriorityTextBox")).Text,
                            ((TextBox)Get(form, "_ReceiptByKnotTextBox")).Text, ((TextBox)Get(form, "_NumberOfAttachmentsTextBox")).Text));
                    form.Close();
                });
                // Checked after RunUi, so a details window that never appeared fails here with
                // opened still null.
                Assert.IsType(advanced ? typeof(AdvancedDetailedForm) : typeof(DetailedForm), opened);
            }
        }

        [Fact]
        public void SaveAsTextWritesVisibleColumnsInDisplayOrder()
        {
            // A fresh name, so the dialog does not meet an existing file.
            string path = Path.Combine(Path.GetTempPath(), "garneno_details_" + Guid.NewGuid().ToString("N") + ".csv");
            string[] order = null;
            RunUi(() =>
            {
                using (GarneNoForm main = MainForm(false))
                {
                    DataGridView grid = Grid(main);
                    // Seven columns are hidden, leaving MESSAGEIN, IT, ST, PR, TH and SIZEOFMESS
                    // visible.
                    foreach (string hidden in new[] { "FULLADDRESS", "FIRST_HOST", "RECPNUMBER", "FILENUMBER", "FROM_HOST", "MESS_TYPE", "RT" })
                        grid.Columns[hidden].Visible = false;
                    // Moving TH breaks the column order, and the assertion that order differs from
                    // it shows the file follows DisplayIndex rather than column order.
                    grid.Columns["TH"].DisplayIndex = 2;
                    // The order is read back from the grid, because how the other columns shift
                    // when DisplayIndex is set depends on the DataGridView implementation.
                    order = grid.Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).Select(c => c.Name).ToArray();
                    Call(main, "_SaveTextToolStripMenuItem_Click", null, EventArgs.Empty);
                }
            }, form =>
            {
                if (form.GetType().Name == "DialogForm")
                {
                    // Mono's own file dialog: type the name and press Save.
                    FileDialog dialog = (FileDialog)typeof(CommonDialog).GetNestedType("DialogForm", Any).GetField("owner", Any).GetValue(form);
                    ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(dialog)).Text = path;
                    // The save button's handler is called directly with a null sender, as when the
                    // button is pressed.
                    typeof(FileDialog).GetMethod("OnClickOpenSaveButton", Any).Invoke(dialog, new object[] { null, EventArgs.Empty });
                }
                // The written file is then opened with the program set for .csv: here none, and the error is shown.
                else if (form.GetType().Name == "ExceptionForm" && File.Exists(path))
                    form.Close();
                else if (form.GetType().Name != "ProgressForm")
                    throw Unexpected(form);
            });
            string[] lines = File.ReadAllLines(path, System.Text.Encoding.Default);
            File.Delete(path);
            // Proves TH's move changed the visible order, so the comparison below tests display
            // order.
            Assert.NotEqual(new[] { "MESSAGEIN", "IT", "ST", "PR", "TH", "SIZEOFMESS" }, order);
            // Each column lists its header text from the resources, then IN0002's cell, then
            // IN0001's. IT and ST are written as dd.MM.yyyy HH:mm:ss, and priorities L and H
            // become the resource texts.
            Dictionary<string, string[]> cells = new Dictionary<string, string[]> {
                { "MESSAGEIN", new[] { R("MessageInText"), "IN0002", "IN0001" } }, { "TH", new[] { R("SubjectText"), "Plan", "Report" } },
                { "IT", new[] { R("ReceiptByKnotText"), "16.03.2024 08:00:00", "15.03.2024 12:30:00" } },
                { "ST", new[] { R("TimeToCreateMessageText"), "16.03.2024 07:59:00", "15.03.2024 12:00:00" } },
                { "PR", new[] { R("PriorityText"), R("PriorityLowText"), R("PriorityHighText") } }, { "SIZEOFMESS", new[] { R("MessageSizeText"), "3000", "1000" } } };
            // Three lines, the header and one per message, each joining its cells in display order
            // with plain commas.
            Assert.Equal(Enumerable.Range(0, 3).Select(i => string.Join(",", order.Select(c => cells[c][i]))), lines);
        }

        [Fact]
        public void CsvParserReadsBackWhatCsvCombineWrites()
        {
            ArrayList parsed = new ArrayList();
            string error = null;
            // A nested list becomes one field holding several values.
            string line = CsvConverters.CsvCombine(new ArrayList {
                "n", new ArrayList { "x", "y" }, "z", new ArrayList { "u", "v" } });
            Assert.True(CsvConverters.CsvParser(line, ref parsed, ref error));
            // The parser yields a list of records; each record is a list whose fields are strings
            // or, for a nested list, ArrayLists again, so "x,y" and "u,v" come back as lists.
            Assert.Equal(new[] { "n|x,y|z|u,v" }, parsed.Cast<ArrayList>().Select(record => string.Join("|", record.Cast<object>()
                .Select(field => field is ArrayList ? string.Join(",", ((ArrayList)field).Cast<string>()) : (string)field))));
            // A quote opened and never closed.
            Assert.False(CsvConverters.CsvParser("\"n", ref parsed, ref error));
        }

        [Fact]
        public void StatisticsCountEachMessageOnceInBothModes()
        {
            foreach (bool advanced in new[] { false, true })
            {
                string[] figures = null;
                RunUi(() =>
                {
                    using (GarneNoForm main = MainForm(advanced))
                    {
                        // The same two messages fill 2 rows in normal mode and 7 in advanced mode,
                        // yet the expected figures are equal, so the statistics must not be summed
                        // over grid rows.
                        Assert.Equal(advanced ? 7 : 2, Grid(main).Rows.Count);
                        Call(main, "_StatisticsToolStripMenuItem_Click", null, EventArgs.Empty);
                    }
                }, form =>
                {
                    if (!(form is StatisticsForm)) throw Unexpected(form);
                    // The four columns are the row label, total, average and maximum.
                    figures = Rows(Grid(form, "_StatisticsDataGridView"), "_EmptyColumn", "_TotalColumn", "_AverageColumn", "_MaximallyColumn");
                    form.Close();
                });
                // Files: FILENUMBER 2 + 1 = 3, average 1.5, maximum 2. Recipients: RECPNUMBER 2 +
                // 3 = 5, average 2.5, maximum 3. Sizes: 1000 + 3000 = 4000, average 2000, maximum
                // 3000, each formatted by InformationSizeFormatter.
                Assert.Equal(new[] {
                    R("FilesText") + "|3|1.5|2",
                    R("RecipientsText") + "|5|2.5|3",
                    string.Join("|", R("SizeMessageText"), InformationSizeFormatter.ToString(4000), InformationSizeFormatter.ToString(2000), InformationSizeFormatter.ToString(3000)) }, figures);
            }
        }

        // Types into a cell of the settings grid as the user does, so that the dialog's CellEndEdit takes it.
        static void Edit(DataGridView grid, int column, int row, object value)
        {
            // BeginEdit and EndEdit act on the current cell, so it is chosen first.
            grid.CurrentCell = grid[column, row];
            grid.BeginEdit(true);
            // Text cells get a text box as their editing control, and the cast needs a string
            // value. Check box cells have none, so their value goes through
            // IDataGridViewEditingCell instead.
            if (grid.EditingControl != null)
                grid.EditingControl.Text = (string)value;
            else
                ((IDataGridViewEditingCell)grid.CurrentCell).EditingCellFormattedValue = value;
            // Marking the cell dirty before EndEdit makes the edit commit and raises CellEndEdit,
            // as when a user leaves the cell.
            grid.NotifyCurrentCellDirty(true);
            grid.EndEdit();
        }

        [Fact]
        public void ColumnSettingsAreSavedToTheColumnFileAndApplied()
        {
            // The normal-mode column file, since MainForm(false) is used.
            string file = Path.Combine(ExeFolder, "TblMsg.xml");
            RunUi(() =>
            {
                using (GarneNoForm main = MainForm(false))
                {
                    // Row and column -1 address the grid's top-left header cell; this click opens
                    // the column-settings dialog.
                    Call(main, "_DataGridView_CellClick", null, new DataGridViewCellEventArgs(-1, -1));
                    // The new order is not checked on the grid: Mono's DataGridView does not shift the other columns when
                    // DisplayIndex is set.
                    DataGridView grid = Grid(main);
                    // These run once the dialog has closed with OK: IT's new header, ST hidden and
                    // MESSAGEIN still visible.
                    Assert.Equal("Arrived|False|True", string.Join("|", grid.Columns["IT"].HeaderText, grid.Columns["ST"].Visible, grid.Columns["MESSAGEIN"].Visible));
                }
            }, form =>
            {
                if (!(form is ConfigColumnsForm)) throw Unexpected(form);
                DataGridView grid = Grid(form, "_ColumnsDataGridView");
                // The dialog lists the columns in their default order, with MESSAGEIN, IT and ST
                // first.
                Assert.Equal(new[] { "MESSAGEIN", "IT", "ST" }, Rows(grid, "FieldColumn").Take(3));
                // Column 1 of row 1 holds IT's displayed name.
                Edit(grid, 1, 1, "Arrived");
                // Column 3 of row 2 is ST's visibility check box.
                Edit(grid, 3, 2, false);
                // A lower row clicked, then the top row reached by the keyboard: there is nothing to move up.
                Call(form, "_ColumnsDataGridView_CellClick", grid, new DataGridViewCellEventArgs(0, 2));
                // Only the current cell changes here, without a click, so Up's state has to follow
                // the current cell.
                grid.CurrentCell = grid[0, 0];
                Assert.False(((Button)Get(form, "_UpButton")).Enabled);
                ((Button)Get(form, "_DownButton")).PerformClick();
                ((Button)Get(form, "_OKButton")).PerformClick();
            });
            Columns saved;
            using (FileStream stream = File.OpenRead(file))
                saved = (Columns)new XmlSerializer(typeof(Columns)).Deserialize(stream);
            File.Delete(file);
            // After Down, MESSAGEIN moved below IT, so the file lists IT (renamed "Arrived"),
            // MESSAGEIN and ST (hidden), with indexes 1, 2 and 3 in that order.
            Assert.Equal(new[] { "IT Arrived 1 True", "MESSAGEIN " + R("MessageInText") + " 2 True", "ST " + R("TimeToCreateMessageText") + " 3 False" },
                saved.Fields.Take(3).Select(f => f.UniqNameField + " " + f.Name + " " + f.ColumnIndex + " " + f.Visible));
        }

        [Fact]
        public void ColumnSettingsRefuseToHideEveryColumn()
        {
            // Only A is visible, so hiding it would leave no column shown.
            Columns columns = new Columns { Fields = new List<Columns.Field> {
                new Columns.Field { UniqNameField = "A", Name = "A", Visible = true, Width = 50, ColumnIndex = 0 },
                new Columns.Field { UniqNameField = "B", Name = "B", Visible = false, Width = 50, ColumnIndex = 1 } } };
            string warning = null;
            DialogResult result = DialogResult.None;
            RunUi(() =>
            {
                using (ConfigColumnsForm dialog = new ConfigColumnsForm(columns))
                    result = dialog.ShowDialog();
            }, form =>
            {
                if (form is ConfigColumnsForm)
                {
                    // Column 3 of row 0 is A's visibility check box.
                    Edit(Grid(form, "_ColumnsDataGridView"), 3, 0, false);
                    ((Button)Get(form, "_OKButton")).PerformClick();
                    // OK is refused: after the warning the dialog is still open.
                    Assert.True(form.Visible);
                    form.Close();
                }
                else if (form.GetType().Name == "MessageBoxForm")
                {
                    // msgbox_text is the private field holding the text of Mono's MessageBoxForm.
                    warning = (string)Get(form, "msgbox_text");
                    form.Close();
                }
                else
                    throw Unexpected(form);
            });
            Assert.Equal(R("ColumnsIsEmptyText"), warning);
            // A modal form closed by Close returns Cancel, so the settings were not accepted.
            Assert.Equal(DialogResult.Cancel, result);
        }
    }
}
