/*
 * Builds a filter dialog in code whose controls are named key + "CheckBox", "TextBox" or
 * "DateTimePicker", so the public properties read them by name through _Find. After construction,
 * the saved entry from Manager.State is applied to controls whose names match its keys. When the
 * form closes with OK, every control value is collected recursively, added as a new history entry
 * and saved. Each time the form becomes visible, the date pickers are limited to the MIN/MAX range
 * of the archive columns, unless arbitrary dates are allowed. Times are returned as yyyyMMddHHmmss
 * numbers.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Foss.FUIS.ErrorUI;
using GarneNo.net.History;

namespace GarneNo.net
{
    /// <summary>
    /// Форма фильтра выборки; последние условия хранятся в истории (Settings.State)
    /// </summary>
    public class FilterForm : Form
    {
        /// <summary>
        /// Used both to turn picker values into numbers and to parse the MIN/MAX column values: a
        /// 4-digit year, then 2 digits each for month, day, 24-hour hour, minute and second, 14
        /// digits in all.
        /// </summary>
        const string TimeFormat = "yyyyMMddHHmmss";
        /// <summary>
        /// Indexed by the priority combo's SelectedIndex, so the order must match the items added
        /// in _InitializeComponent: low, normal, high, absolute.
        /// </summary>
        static readonly string[] PriorityLetters = { "L", "N", "H", "A" };

        DataBaseType _CurrentDataBaseType;
        /// <summary>
        /// True by default, so no database query runs unless a caller sets this to false before the
        /// form is shown.
        /// </summary>
        bool _AllowArbitraryDates = true;
        /// <summary>
        /// Kept as a field because Priority reads it directly rather than by the key-based lookup.
        /// </summary>
        ComboBox _PriorityComboBox;

        public FilterForm(DataBaseType baseType)
        {
            _CurrentDataBaseType = baseType;
            _InitializeComponent();
            // Must run after _InitializeComponent, since it finds the controls by name.
            _RestoreConditions();
        }

        #region properties
        /// <summary>
        /// Read only by _ApplyDateLimits, and only when AllowArbitraryDates is false.
        /// </summary>
        public string ConnectionString { get; set; }
        public DataBaseType CurrentDataBaseType { get { return _CurrentDataBaseType; } set { _CurrentDataBaseType = value; } }
        public bool AllowArbitraryDates { get { return _AllowArbitraryDates; } set { _AllowArbitraryDates = value; } }

        public bool SearchBySenderAddress { get { return _Checked("SenderAddress"); } }
        public string SenderAddress { get { return _Text("SenderAddress"); } }
        public bool SearchByCSender { get { return _Checked("CSender"); } }
        public string CSender { get { return _Text("CSender"); } }
        public bool SearchByADMDSender { get { return _Checked("ADMDSender"); } }
        public string ADMDSender { get { return _Text("ADMDSender"); } }
        public bool SearchByPRMDSender { get { return _Checked("PRMDSender"); } }
        public string PRMDSender { get { return _Text("PRMDSender"); } }
        public bool SearchByORGSender { get { return _Checked("ORGSender"); } }
        public string ORGSender { get { return _Text("ORGSender"); } }
        public bool SearchByOUSender { get { return _Checked("OUSender"); } }
        public string OUSender { get { return _Text("OUSender"); } }
        public bool SearchByPNSender { get { return _Checked("PNSender"); } }
        public string PNSender { get { return _Text("PNSender"); } }

        public bool SearchByRecipientAddress { get { return _Checked("RecipientAddress"); } }
        public string RecipientAddress { get { return _Text("RecipientAddress"); } }
        public bool SearchByCRecipient { get { return _Checked("CRecipient"); } }
        public string CRecipient { get { return _Text("CRecipient"); } }
        public bool SearchByADMDRecipient { get { return _Checked("ADMDRecipient"); } }
        public string ADMDRecipient { get { return _Text("ADMDRecipient"); } }
        public bool SearchByPRMDRecipient { get { return _Checked("PRMDRecipient"); } }
        public string PRMDRecipient { get { return _Text("PRMDRecipient"); } }
        public bool SearchByORGRecipient { get { return _Checked("ORGRecipient"); } }
        public string ORGRecipient { get { return _Text("ORGRecipient"); } }
        public bool SearchByOURecipient { get { return _Checked("OURecipient"); } }
        public string OURecipient { get { return _Text("OURecipient"); } }
        public bool SearchByPNRecipient { get { return _Checked("PNRecipient"); } }
        public string PNRecipient { get { return _Text("PNRecipient"); } }

        public bool SearchByPriority { get { return _Checked("Priority"); } }
        /// <summary>
        /// Буква приоритета: L, N, H, A
        /// </summary>
        public string Priority { get { return _PriorityComboBox.SelectedIndex < 0 ? string.Empty : PriorityLetters[_PriorityComboBox.SelectedIndex]; } }
        public bool SearchBySubject { get { return _Checked("Subject"); } }
        public string Subject { get { return _Text("Subject"); } }
        public bool SearchByDir { get { return _Checked("Dir"); } }
        public string Dir { get { return _Text("Dir"); } }
        public bool SearchByIN { get { return _Checked("IN"); } }
        public string IN { get { return _Text("IN"); } }
        public bool SearchByHost { get { return _Checked("Host"); } }
        public string Host { get { return _Text("Host"); } }
        public bool SearchByFileName { get { return _Checked("FileName"); } }
        public string FileName { get { return _Text("FileName"); } }

        // Времена отдаются числами yyyyMMddHHmmss
        public bool SearchByTimeReceiptFromKnot { get { return _Checked("TimeReceiptFromKnot"); } }
        public long TimeReceiptFromKnot { get { return _Time("TimeReceiptFromKnot"); } }
        public bool SearchByTimeReceiptByKnot { get { return _Checked("TimeReceiptByKnot"); } }
        public long TimeReceiptByKnot { get { return _Time("TimeReceiptByKnot"); } }
        /// <summary>
        /// Property names and control keys differ here and below, e.g. SearchByTimeFromFileCreation
        /// reads "FromFileTimeCreation"; the keys must match those passed to _AddTimeRow.
        /// </summary>
        public bool SearchByTimeFromFileCreation { get { return _Checked("FromFileTimeCreation"); } }
        public long FromFileTimeCreation { get { return _Time("FromFileTimeCreation"); } }
        public bool SearchByTimeByFileCreation { get { return _Checked("ByFileTimeCreation"); } }
        public long ByFileTimeCreation { get { return _Time("ByFileTimeCreation"); } }
        public bool SearchByTimeReceiptFromWithKnot { get { return _Checked("TimeReceiptFromWithKnot"); } }
        public long TimeReceiptFromWithKnot { get { return _Time("TimeReceiptFromWithKnot"); } }
        public bool SearchByTimeReceiptByWithKnot { get { return _Checked("TimeReceiptByWithKnot"); } }
        public long TimeReceiptByWithKnot { get { return _Time("TimeReceiptByWithKnot"); } }
        public bool SearchByTimeFromMessageCreation { get { return _Checked("FromMessageTimeCreation"); } }
        public long FromMessageTimeCreation { get { return _Time("FromMessageTimeCreation"); } }
        public bool SearchByTimeByMessageCreation { get { return _Checked("ByMessageTimeCreation"); } }
        public long ByMessageTimeCreation { get { return _Time("ByMessageTimeCreation"); } }

        public bool SearchByDelivered { get { return _Checked("Delivered"); } }
        public bool SearchBySent { get { return _Checked("Sent"); } }
        public bool SearchByFailedDelivery { get { return _Checked("FailedDelivery"); } }
        public bool SearchByRead { get { return _Checked("Read"); } }
        #endregion

        /// <summary>
        /// Searches all nested containers and takes the first match. An unknown name throws
        /// IndexOutOfRangeException, so every key used by a property must have a created control.
        /// </summary>
        Control _Find(string name)
        {
            return Controls.Find(name, true)[0];
        }
        bool _Checked(string key)
        {
            return ((CheckBox)_Find(key + "CheckBox")).Checked;
        }
        string _Text(string key)
        {
            return _Find(key + "TextBox").Text;
        }
        long _Time(string key)
        {
            // Formats the picker value as 14 digits and parses them as a long, so the result
            // compares in time order as a plain number.
            return long.Parse(((DateTimePicker)_Find(key + "DateTimePicker")).Value.ToString(TimeFormat, CultureInfo.InvariantCulture));
        }

        #region history
        /// <summary>
        /// Восстанавливает последние условия фильтра из истории
        /// </summary>
        void _RestoreConditions()
        {
            // Anything that is not a string dictionary, including no entry at all, leaves the
            // defaults set in _InitializeComponent.
            Dictionary<string, string> entry = Manager.State.FirstEntry as Dictionary<string, string>;
            if (entry == null) return;
            foreach (KeyValuePair<string, string> pair in entry)
            {
                // Keys are full control names as written by _CollectConditions, e.g.
                // "SubjectTextBox"; keys with no matching control are skipped.
                Control[] found = Controls.Find(pair.Key, true);
                if (found.Length == 0) continue;
                try
                {
                    // Values use the formats _CollectConditions writes: bool text, index number,
                    // DateTime ticks, or plain text.
                    if (found[0] is CheckBox) ((CheckBox)found[0]).Checked = bool.Parse(pair.Value);
                    else if (found[0] is ComboBox) ((ComboBox)found[0]).SelectedIndex = int.Parse(pair.Value);
                    else if (found[0] is DateTimePicker) ((DateTimePicker)found[0]).Value = new DateTime(long.Parse(pair.Value));
                    else found[0].Text = pair.Value;
                }
                catch { }
            }
        }
        /// <summary>
        /// Сохраняет условия фильтра в истории
        /// </summary>
        void _SaveConditions()
        {
            // Nothing is stored when history is disabled.
            if (!Manager.State.Enabled) return;
            Dictionary<string, string> entry = new Dictionary<string, string>();
            _CollectConditions(this, entry);
            Manager.State.AddEntry(entry);
            Manager.Save();
        }
        /// <summary>
        /// Type checks come before recursion, so containers such as group boxes fall through to the
        /// recursive call. Labels and buttons also end up there and add nothing themselves. A name
        /// seen twice keeps its last value.
        /// </summary>
        void _CollectConditions(Control parent, Dictionary<string, string> entry)
        {
            foreach (Control control in parent.Controls)
            {
                if (control is CheckBox) entry[control.Name] = ((CheckBox)control).Checked.ToString();
                else if (control is ComboBox) entry[control.Name] = ((ComboBox)control).SelectedIndex.ToString();
                else if (control is DateTimePicker) entry[control.Name] = ((DateTimePicker)control).Value.Ticks.ToString();
                else if (control is TextBox) entry[control.Name] = control.Text;
                else _CollectConditions(control, entry);
            }
        }
        #endregion

        #region dates
        /// <summary>
        /// Ограничивает даты промежутком времени, который хранит архив (если произвольные даты запрещены)
        /// </summary>
        void _ApplyDateLimits()
        {
            // The first failing table stops the rest: the remaining date pairs keep their current
            // limits, and the error is shown in a dialog.
            try
            {
                _ApplyDateLimits("MESSAGES", "IT", "TimeReceiptFromKnot", "TimeReceiptByKnot");
                _ApplyDateLimits("FILELIST", "FTIME", "FromFileTimeCreation", "ByFileTimeCreation");
                _ApplyDateLimits("QUEUEREPORTS", "REPORTDATE", "TimeReceiptFromWithKnot", "TimeReceiptByWithKnot");
                _ApplyDateLimits("MESSAGES", "ST", "FromMessageTimeCreation", "ByMessageTimeCreation");
            }
            catch (Exception exc)
            {
                ExceptionForm.ShowException(exc, this.Text);
            }
        }
        void _ApplyDateLimits(string table, string column, string fromKey, string byKey)
        {
            // Starts from the widest range the picker allows, which is also kept when arbitrary
            // dates are allowed.
            DateTime min = DateTimePicker.MinimumDateTime;
            DateTime max = DateTimePicker.MaximumDateTime;
            if (!_AllowArbitraryDates)
            {
                using (DbConnection connection = DataBaseFactory.GetConnection(_CurrentDataBaseType, ConnectionString))
                {
                    connection.Open();
                    using (DbCommand command = connection.CreateCommand())
                    {
                        // Table and column come only from the fixed names in the caller.
                        command.CommandText = String.Format("SELECT MIN({0}), MAX({0}) FROM {1}", column, table);
                        using (DbDataReader reader = command.ExecuteReader())
                        {
                            // An empty table or NULL bounds keep the widest range.
                            if (reader.Read() && !reader.IsDBNull(0) && !reader.IsDBNull(1))
                            {
                                // The column value must convert to exactly the yyyyMMddHHmmss
                                // layout; any other shape throws FormatException, which the caller
                                // shows.
                                min = DateTime.ParseExact(Convert.ToString(reader.GetValue(0), CultureInfo.InvariantCulture), TimeFormat, CultureInfo.InvariantCulture);
                                max = DateTime.ParseExact(Convert.ToString(reader.GetValue(1), CultureInfo.InvariantCulture), TimeFormat, CultureInfo.InvariantCulture);
                            }
                        }
                    }
                }
            }
            foreach (string key in new string[] { fromKey, byKey })
            {
                DateTimePicker picker = (DateTimePicker)_Find(key + "DateTimePicker");
                // Saved before the limits change, because changing them can move the picker's
                // value.
                DateTime value = picker.Value;
                // MinDate is reset to the lowest value first, so setting MaxDate below the old
                // MinDate cannot fail; then the real MinDate is applied and the saved value is
                // clamped into the new range.
                picker.MinDate = DateTimePicker.MinimumDateTime;
                picker.MaxDate = max;
                picker.MinDate = min;
                picker.Value = value < min ? min : (value > max ? max : value);
            }
        }
        #endregion

        #region layout
        /// <summary>
        /// Rows are laid out 26 pixels apart, and the priority combo starts at index 1. Date limits
        /// are applied on every show, not once, so they reflect the current table contents.
        /// Conditions are saved only when the dialog closes with OK.
        /// </summary>
        void _InitializeComponent()
        {
            Text = "Фильтр";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(764, 570);

            GroupBox sender = _AddGroup("Отправитель", 8, 8, 370, 206);
            GroupBox recipient = _AddGroup("Получатель", 386, 8, 370, 206);
            string[] parts = { "C", "ADMD", "PRMD", "ORG", "OU", "PN" };
            _AddTextRow(sender, 0, "SenderAddress", "Адрес");
            _AddTextRow(recipient, 0, "RecipientAddress", "Адрес");
            for (int i = 0; i < parts.Length; i++)
            {
                _AddTextRow(sender, i + 1, parts[i] + "Sender", parts[i]);
                _AddTextRow(recipient, i + 1, parts[i] + "Recipient", parts[i]);
            }

            GroupBox message = _AddGroup("Сообщение", 8, 220, 370, 180);
            message.Controls.Add(_NewCheckBox("Priority", Resource.PriorityText, 8, 20));
            _PriorityComboBox = new ComboBox { Name = "PriorityComboBox", DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(140, 18), Size = new Size(220, 21) };
            _PriorityComboBox.Items.AddRange(new object[] { Resource.PriorityLowText, Resource.PriorityNormalText, Resource.PriorityHighText, Resource.PriorityAbsoluteText });
            _PriorityComboBox.SelectedIndex = 1;
            message.Controls.Add(_PriorityComboBox);
            _AddTextRow(message, 1, "Subject", Resource.SubjectText);
            _AddTextRow(message, 2, "Dir", "Направление");
            _AddTextRow(message, 3, "IN", Resource.MessageInText);
            _AddTextRow(message, 4, "Host", Resource.ReceivedFromKnotText);
            _AddTextRow(message, 5, "FileName", "Имя файла (* ?)");

            GroupBox reports = _AddGroup(Resource.ReportsText, 386, 220, 370, 180);
            reports.Controls.Add(_NewCheckBox("Delivered", Resource.ItIsDeliveredText, 8, 20));
            reports.Controls.Add(_NewCheckBox("Sent", "Отправлено", 8, 46));
            reports.Controls.Add(_NewCheckBox("FailedDelivery", Resource.ItIsNotDeliveredText, 8, 72));
            reports.Controls.Add(_NewCheckBox("Read", Resource.ItIsReadText, 8, 98));

            GroupBox times = _AddGroup("Время", 8, 406, 748, 128);
            _AddTimeRow(times, 0, Resource.ReceiptByKnotText, "TimeReceiptFromKnot", "TimeReceiptByKnot");
            _AddTimeRow(times, 1, Resource.TimeToCreateMessageText, "FromMessageTimeCreation", "ByMessageTimeCreation");
            _AddTimeRow(times, 2, Resource.FileTimeCreationText, "FromFileTimeCreation", "ByFileTimeCreation");
            _AddTimeRow(times, 3, Resource.TimeOfSendFromAKnotText, "TimeReceiptFromWithKnot", "TimeReceiptByWithKnot");

            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(600, 540), Size = new Size(75, 23) };
            Button cancel = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel, Location = new Point(681, 540), Size = new Size(75, 23) };
            Controls.Add(ok);
            Controls.Add(cancel);
            AcceptButton = ok;
            CancelButton = cancel;

            VisibleChanged += delegate { if (Visible) _ApplyDateLimits(); };
            FormClosed += delegate { if (DialogResult == DialogResult.OK) _SaveConditions(); };
        }
        GroupBox _AddGroup(string text, int x, int y, int width, int height)
        {
            GroupBox group = new GroupBox { Text = text, Location = new Point(x, y), Size = new Size(width, height) };
            // The group is added to the form before its rows, which lets _Find locate the row
            // controls right after they are created.
            Controls.Add(group);
            return group;
        }
        CheckBox _NewCheckBox(string key, string text, int x, int y)
        {
            return new CheckBox { Name = key + "CheckBox", Text = text, Location = new Point(x, y), Size = new Size(130, 20) };
        }
        void _AddTextRow(GroupBox group, int row, string key, string text)
        {
            // Row n puts its check box at y = 20 + 26·n and its text box 2 pixels higher; for
            // example, row 3 sits at 98 and 96.
            group.Controls.Add(_NewCheckBox(key, text, 8, 20 + row * 26));
            group.Controls.Add(new TextBox { Name = key + "TextBox", Location = new Point(140, 18 + row * 26), Size = new Size(220, 20) });
        }
        void _AddTimeRow(GroupBox group, int row, string text, string fromKey, string byKey)
        {
            int y = 20 + row * 26;
            DateTime today = DateTime.Today;
            group.Controls.Add(new Label { Text = text, Location = new Point(8, y + 2), Size = new Size(200, 20) });
            group.Controls.Add(_NewCheckBox(fromKey, "с", 216, y));
            group.Controls.Add(_NewDatePicker(fromKey, 262, y, today));
            group.Controls.Add(_NewCheckBox(byKey, "по", 480, y));
            // The "to" picker defaults to the last second of today, one day after midnight minus
            // one second, so together the pair spans the whole current day.
            group.Controls.Add(_NewDatePicker(byKey, 536, y, today.AddDays(1).AddSeconds(-1)));
            // Both check boxes are narrowed after being added so their short labels fit before the
            // pickers; _Find works here only because the group is already on the form.
            _Find(fromKey + "CheckBox").Width = _Find(byKey + "CheckBox").Width = 44;
        }
        DateTimePicker _NewDatePicker(string key, int x, int y, DateTime value)
        {
            return new DateTimePicker { Name = key + "DateTimePicker", Format = DateTimePickerFormat.Custom, CustomFormat = "dd.MM.yyyy HH:mm:ss", Location = new Point(x, y - 2), Size = new Size(200, 20), Value = value };
        }
        #endregion
    }
}
