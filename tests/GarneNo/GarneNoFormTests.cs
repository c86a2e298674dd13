/*
 * Drives GarneNo.net's main window and filter dialog against a seeded MariaDB database. The static
 * fields build the database once, when the class is first used, and fetch the program's settings
 * object and its filter-history loader by reflection. Each check ticks conditions on the
 * FilterForm the way a user does, sets the main window's private mode, calls its private
 * _FillDataGrid and reads back the grid and the info label. All of this runs inside RunUi on a UI
 * thread, whose modal windows are answered by a handler. Tests that change settings keep the old
 * values, restore and save them in finally, and reload the history so later tests start alike.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GarneNo.net;
using Xunit;
using static Tests.GarneNoUi;

namespace Tests.GarneNo
{
    // GarneNo.net: the main window's query building and the filter, against MariaDB
    // (127.0.0.1:3306, user garneno, database garneno_tests made from the shipped schema), under Xvfb (DISPLAY).
    public class GarneNoFormTests
    {
        static readonly string Cs = "Server=127.0.0.1;Port=3306;Database=garneno_tests;Uid=garneno;Pwd=garneno;SslMode=None;CharSet=utf8mb4";
        /// <summary>
        /// Seed returns null, which MainForm and the bounds test read through Assert.Null. That
        /// read makes sure the database exists before any query, and a failure in Seed surfaces as
        /// a TypeInitializationException for the class.
        /// </summary>
        static readonly object Seeded = Seed();
        // The program's per-user settings and the filter history read from them.
        static readonly Type SettingsType = typeof(GarneNoForm).Assembly.GetType("GarneNo.net.Properties.Settings");
        /// <summary>
        /// Default is a static property, hence the null target.
        /// </summary>
        static readonly object Settings = SettingsType.GetProperty("Default").GetValue(null);
        /// <summary>
        /// Load is called with no arguments after the settings change, so the filter dialogs read
        /// the history from the current values.
        /// </summary>
        static readonly MethodInfo LoadHistory = typeof(GarneNoForm).Assembly.GetType("GarneNo.net.History.Manager").GetMethod("Load", Any);

        static object Seed()
        {
            // The first connection leaves out the Database part, since the database may not exist
            // yet; dropping and recreating it gives every run the same start.
            Exec(Cs.Replace("Database=garneno_tests;", ""), "DROP DATABASE IF EXISTS garneno_tests; CREATE DATABASE garneno_tests CHARACTER SET utf8mb4");
            // The schema comes from the output folder; the fixture rows, loaded after it, come
            // from tests/GarneNo two levels above the output folder.
            Exec(Cs, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "schema", "mysql.sql")));
            Exec(Cs, File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "tests", "GarneNo", "fixture.sql")));
            return null;
        }

        // Runs body on an STA thread; a filter dialog shown meanwhile is confirmed, an error window fails the test.
        static void RunUi(Action body) => GarneNoUi.RunUi(body, form =>
        {
            // Any other window, such as an error box, fails the test with its type and the texts
            // of its controls; a FilterForm is confirmed through its AcceptButton.
            if (!(form is FilterForm)) throw new Exception(form.GetType().Name + ": " + string.Join(" ", form.Controls.Cast<Control>().Select(c => c.Text)));
            ((Button)form.AcceptButton).PerformClick();
        });

        // Sets one filter condition the way the user does: its check box and its value.
        static void Condition(FilterForm filter, string key, string value = null)
        {
            ((CheckBox)filter.Controls.Find(key + "CheckBox", true)[0]).Checked = true;
            // A key alone, as for report conditions like Delivered, only ticks the box.
            if (value == null) return;
            // The field is looked up by the key with one of three suffixes, searching nested
            // controls too. The first match is used, and if none is found, First throws.
            Control field = filter.Controls.Find(key + "TextBox", true).Concat(filter.Controls.Find(key + "DateTimePicker", true)).Concat(filter.Controls.Find(key + "ComboBox", true)).First();
            // Date values are fourteen digits, year first down to seconds, parsed exactly and
            // independent of culture.
            if (field is DateTimePicker) ((DateTimePicker)field).Value = DateTime.ParseExact(value, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            else if (field is ComboBox) ((ComboBox)field).SelectedIndex = "LNHA".IndexOf(value);
            else field.Text = value;
        }

        // The main window filled through its own query building for the given conditions ("key=value" or "key").
        static GarneNoForm MainForm(bool advanced, params string[] conditions)
        {
            // Reading Seeded makes sure the database has been built.
            Assert.Null(Seeded);
            GarneNoForm form = new GarneNoForm(DataBaseType.MySQL, Cs);
            FilterForm filter = (FilterForm)Get(form, "_FilterForm");
            // Clears every check box one level inside the dialog's top controls, so conditions
            // restored from the saved filter don't add to the ones given.
            foreach (CheckBox box in filter.Controls.Cast<Control>().SelectMany(g => g.Controls.Cast<Control>()).OfType<CheckBox>())
                box.Checked = false;
            foreach (string condition in conditions)
            {
                // Only the first '=' splits, so "RecipientAddress=OU=IT" keeps the value "OU=IT".
                string[] parts = condition.Split(new[] { '=' }, 2);
                Condition(filter, parts[0], parts.Length > 1 ? parts[1] : null);
            }
            // The mode is set on the private field rather than through the menu item, which the
            // menu item test below shows is remembered at the next start.
            form.GetType().GetField("_AdvancedMode", Any).SetValue(form, advanced);
            form.CreateControl();
            // The private fill builds and runs the query from the filter's conditions and the
            // mode.
            form.GetType().GetMethod("_FillDataGrid", Any).Invoke(form, null);
            return form;
        }

        // The given column of each row shown, sorted.
        static string[] Column(GarneNoForm form, string column) =>
            ((DataGridView)Get(form, "_DataGridView")).Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells[column].Value).OrderBy(s => s).ToArray();

        // Returns the MESSAGEIN of each row shown and the info label.
        static string[] Fill(bool advanced, out string info, params string[] conditions)
        {
            // The results leave the UI thread through these captured locals.
            string[] rows = null;
            string label = null;
            RunUi(() =>
            {
                using (GarneNoForm form = MainForm(advanced, conditions))
                {
                    rows = Column(form, "MESSAGEIN");
                    label = ((Label)Get(form, "_InfoLabel")).Text;
                }
            });
            info = label;
            return rows;
        }

        /// <summary>
        /// Each row gives the mode, the conditions split on '|', and the MESSAGEIN values expected,
        /// sorted and joined by spaces. Conditions combine, so ALPHA with Petrov gives none. IN=M00
        /// matches all three, so that value is matched as a part. In FileName, '*' and '?' act as
        /// wildcards, and *.d?c gives M002. In advanced mode a message may come more than once.
        /// </summary>
        [Theory]
        [InlineData(false, "", "M001 M002 M003")]
        [InlineData(false, "SenderAddress=ivanov", "M001")]
        [InlineData(false, "ORGSender=BETA", "M002")]
        [InlineData(false, "ORGSender=ALPHA|PNSender=Petrov", "")]
        [InlineData(false, "PNRecipient=Schmidt", "M001")]
        [InlineData(false, "RecipientAddress=OU=IT", "M001")]
        [InlineData(false, "Priority=H", "M002")]
        [InlineData(false, "Subject=январь", "M001")]
        [InlineData(false, "Dir=DIR3", "M003")]
        [InlineData(false, "IN=M00", "M001 M002 M003")]
        [InlineData(false, "Host=HOSTC", "M003")]
        [InlineData(false, "FileName=*.d?c", "M002")]
        [InlineData(false, "TimeReceiptFromKnot=20240201000000|TimeReceiptByKnot=20240301000000", "M002")]
        [InlineData(false, "FromMessageTimeCreation=20240301000000", "M003")]
        [InlineData(false, "ByFileTimeCreation=20240115100000", "M001")]
        [InlineData(false, "TimeReceiptFromWithKnot=20240310000000", "M003")]
        [InlineData(true, "PNRecipient=Schmidt|FileName=rep*", "M001")]
        [InlineData(true, "Priority=L", "M003")]
        [InlineData(true, "FromFileTimeCreation=20240115100300", "M001 M001 M002 M003")]
        [InlineData(true, "TimeReceiptByWithKnot=20240115103500", "M001 M001")]
        public void FilterNarrowsTheList(bool advanced, string conditions, string expected)
        {
            string info;
            // The empty string yields no conditions at all, which lists all three messages.
            string[] rows = Fill(advanced, out info, conditions.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries));
            Assert.Equal(expected, string.Join(" ", rows));
            // Only in normal mode does the label hold MessageCountText with the row count;
            // advanced mode's label is checked in the next test.
            if (!advanced) Assert.Equal(string.Format(R("MessageCountText"), rows.Length), info);
        }

        [Fact]
        public void AdvancedModeShowsARowPerRecipientAndFileWithTotals()
        {
            string info;
            // M001 shows four times in advanced mode, one row per recipient and file.
            Assert.Equal(new[] { "M001", "M001", "M001", "M001" }, Fill(true, out info, "SenderAddress=Ivanov"));
            // The label carries the row count and the byte total, formatted as "8 000 " with a
            // space between digit groups and one after. The resource names are used as the program
            // spells them.
            Assert.Equal(string.Format(R("AdnancedModeStatusText"), "4", string.Format(R("ByteText"), "8 000 ")), info);
        }

        /// <summary>
        /// Report conditions also combine: Delivered with Read gives M001 alone, the one message in
        /// both lists, while all four ticked together give every message.
        /// </summary>
        [Theory]
        [InlineData(false, "Delivered", "M001 M003")]
        [InlineData(false, "Read", "M001 M002")]
        [InlineData(false, "FailedDelivery", "M001")]
        [InlineData(false, "Sent", "M001 M003")]
        [InlineData(false, "Delivered|Read", "M001")]
        [InlineData(false, "Delivered|Sent|FailedDelivery|Read", "M001 M002 M003")]
        [InlineData(true, "Delivered", "M001 M001 M003")]
        [InlineData(true, "Read", "M001 M001 M002")]
        [InlineData(true, "FailedDelivery", "M001 M001")]
        public void ReportConditions(bool advanced, string conditions, string expected)
        {
            string info;
            Assert.Equal(expected, string.Join(" ", Fill(advanced, out info, conditions.Split('|'))));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void ValueWithQuoteAndBackslash(bool advanced)
        {
            string info;
            // The subject holds one quote and one backslash; both modes must find M002, so such
            // values reach the query intact.
            Assert.Equal(new[] { "M002" }, Fill(advanced, out info, "Subject=O'Re\\ly"));
        }

        [Fact]
        public void LastFilterComesBackAtTheNextStart()
        {
            // State holds the saved filter; its old value is put back in finally.
            PropertyInfo state = SettingsType.GetProperty("State");
            object saved = state.GetValue(Settings);
            try
            {
                RunUi(() =>
                {
                    using (FilterForm filter = new FilterForm(DataBaseType.MySQL))
                    {
                        Condition(filter, "SenderAddress", "Ivanov");
                        // "A" selects list index 3.
                        Condition(filter, "Priority", "A");
                        Condition(filter, "TimeReceiptFromKnot", "20240102030405");
                        // RunUi's handler presses OK, so ShowDialog returns OK and the filter is
                        // saved.
                        Assert.Equal(DialogResult.OK, filter.ShowDialog());
                    }
                });
                // Confirming must have changed the stored State.
                Assert.NotEqual(saved, state.GetValue(Settings));
                // Reloading the history makes the next dialog start from the new State.
                LoadHistory.Invoke(null, null);
                RunUi(() =>
                {
                    using (FilterForm filter = new FilterForm(DataBaseType.MySQL))
                    {
                        Assert.True(filter.SearchBySenderAddress && filter.SearchByPriority && filter.SearchByTimeReceiptFromKnot);
                        // The restored values come back as given: the priority as its letter, the
                        // time in the same fourteen-digit form.
                        Assert.Equal("Ivanov|A|20240102030405", filter.SenderAddress + "|" + filter.Priority + "|" + filter.TimeReceiptFromKnot);
                    }
                });
            }
            finally
            {
                // Restoring, saving and reloading keeps this filter out of later tests and runs.
                state.SetValue(Settings, saved);
                SettingsType.GetMethod("Save").Invoke(Settings, null);
                LoadHistory.Invoke(null, null);
            }
        }

        [Fact]
        public void CopyPutsTheClickedCellsShownTextOnTheClipboard()
        {
            string[] copied = null;
            RunUi(() =>
            {
                using (GarneNoForm form = MainForm(false, "IN=M002"))
                {
                    DataGridView grid = (DataGridView)Get(form, "_DataGridView");
                    // The grid as it is on screen: Mono moves the current cell back when the handle is made later.
                    Assert.NotEqual(IntPtr.Zero, grid.Handle);
                    copied = new[] { "PR", "TH" }.Select(column =>
                    {
                        // Simulates a right-button mouse down on row 0 of the column, at point
                        // 1,1, through the private handler; the Copy item then copies that cell.
                        form.GetType().GetMethod("_DataGridView_CellMouseDown", Any).Invoke(form, new object[] { grid,
                            new DataGridViewCellMouseEventArgs(grid.Columns[column].Index, 0, 1, 1, new MouseEventArgs(MouseButtons.Right, 1, 1, 1, 0)) });
                        ContextMenuStrip menu = (ContextMenuStrip)Get(form, "_ContextMenuStrip");
                        // The Copy item is found by its localized text.
                        menu.Items.Cast<ToolStripItem>().Single(item => item.Text == R("CopyText")).PerformClick();
                        menu.Close();
                        return Clipboard.GetText();
                    }).ToArray();
                }
            });
            // The copied text is what each cell shows: the priority's label rather than its
            // letter, and the TH cell's full text, quote and backslash included.
            Assert.Equal(new[] { R("PriorityHighText"), "O'Re\\ly report" }, copied);
        }

        [Fact]
        public void AdvancedModeMenuItemListsARowPerFileAndComesBackAtTheNextStart()
        {
            PropertyInfo mode = SettingsType.GetProperty("AdvancedMode"), state = SettingsType.GetProperty("State");
            object savedMode = mode.GetValue(Settings), savedState = state.GetValue(Settings);
            try
            {
                string[] files = null;
                bool restored = false;
                RunUi(() =>
                {
                    using (GarneNoForm form = MainForm(false))
                    {
                        ((ToolStripMenuItem)Get(form, "_AdvancedModeToolStripMenuItem")).PerformClick();
                        files = Column(form, "FILENAME");
                    }
                    // Reload rereads the stored settings, so the next window sees only what the
                    // click saved.
                    SettingsType.GetMethod("Reload").Invoke(Settings, null);
                    using (GarneNoForm form = new GarneNoForm(DataBaseType.MySQL, Cs))
                        restored = (bool)Get(form, "_AdvancedMode") && ((ToolStripMenuItem)Get(form, "_AdvancedModeToolStripMenuItem")).Checked;
                });
                // One row per file, so data.xls and report.txt each appear twice.
                Assert.Equal(new[] { "data.xls", "data.xls", "photo.jpg", "readme.doc", "report.txt", "report.txt" }, files);
                Assert.True(restored);
            }
            finally
            {
                // Both settings go back to their old values and are saved.
                mode.SetValue(Settings, savedMode);
                state.SetValue(Settings, savedState);
                SettingsType.GetMethod("Save").Invoke(Settings, null);
                LoadHistory.Invoke(null, null);
            }
        }

        [Fact]
        public void WithoutArbitraryDatesThePickersAreBoundedByTheArchive()
        {
            Assert.Null(Seeded);
            string[] bounds = null;
            GarneNoUi.RunUi(() =>
            {
                // With a connection string given and arbitrary dates turned off, the pickers'
                // limits come from the archive. The handler below reads them while the dialog is
                // open, then cancels.
                using (FilterForm filter = new FilterForm(DataBaseType.MySQL) { ConnectionString = Cs, AllowArbitraryDates = false })
                    filter.ShowDialog();
            }, form =>
            {
                bounds = new[] { "TimeReceiptFromKnot", "TimeReceiptByKnot", "FromMessageTimeCreation", "FromFileTimeCreation", "TimeReceiptByWithKnot" }
                    .Select(key => (DateTimePicker)form.Controls.Find(key + "DateTimePicker", true)[0])
                    .Select(picker => picker.MinDate.ToString("yyyyMMddHHmmss") + "-" + picker.MaxDate.ToString("yyyyMMddHHmmss")).ToArray();
                ((Button)form.CancelButton).PerformClick();
            });
            // The two receipt pickers share one range, while the message-creation, file-creation
            // and with-knot receipt pickers each have their own.
            Assert.Equal(new[] { "20240115103000-20240310090000", "20240115103000-20240310090000", "20240115102500-20240310085500",
                "20240115100000-20240310080000", "20240115103500-20240310091000" }, bounds);
        }
    }
}
