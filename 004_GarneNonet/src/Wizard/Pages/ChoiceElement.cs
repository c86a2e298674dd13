/*
 * A wizard page base that shows a list of items fetched elsewhere beside a text box holding the
 * chosen item. Derived pages call GettingListOfElementsStarted while a fetch runs, which disables
 * the list and shows the progress bar. They call SetListOfReceivedItems when it ends, which fills
 * the list and the text box's autocomplete. Picking an item with the arrow button or a
 * double-click copies it into the text box, and the arrow button is enabled only while the list's
 * selection differs from that text. SelectedItem reads and writes the text box from any thread.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.ServiceProcess;
using System.Windows.Forms;
using Ionic.Zip;

using Foss.TemplateLibrary;
using Foss.FUIS.Wizard;
using System.Data.OleDb;
using System.Data.Common;

namespace GarneNo.net.Wizard.Pages
{
    partial class ChoiceElement : Page
    {
        /// <summary>
        /// Names offered by autocomplete besides the found items. They are read only when the list
        /// state is next rebuilt, so setting them does not refresh the current suggestions.
        /// </summary>
        string[] _AdditionToTheAutoCompleteTheSelectedItem;

        public ChoiceElement()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Rebuilds the list for one of two states: fetching, where items is ignored, or finished.
        /// Autocomplete is reset to the extra names on every call, so items from an earlier fetch
        /// do not linger in it.
        /// </summary>
        void _SetStateOfListOfReceivedItems(bool isStartedReceivingItems, string[] items)
        {
            // Если операция запущена - то нельзя обновлять результат или выбирать нужный
            _ItemsListBox.Enabled = _UpdatingListOfItemsButton.Enabled = !isStartedReceivingItems;

            if (isStartedReceivingItems)
            {
                // Перезапуск анимации индикатора
                _GettingItemsProgressBar.Style = ProgressBarStyle.Blocks;
                _GettingItemsProgressBar.Style = ProgressBarStyle.Marquee;
            }

            // Сделать текст и индикатор видимыми, если поиск производится
            _GettingItemsProgressLabel.Visible =
            _GettingItemsProgressBar.Visible = isStartedReceivingItems;

            // Убрать автодополнение
            _SelectedItemTextBox.AutoCompleteCustomSource.Clear();
            // Добавить предопределённые имена
            if (_AdditionToTheAutoCompleteTheSelectedItem != null)
            {
                _SelectedItemTextBox.AutoCompleteCustomSource.AddRange(_AdditionToTheAutoCompleteTheSelectedItem);
            }

            // Приостановить перерисовку списка
            _ItemsListBox.BeginUpdate();
            try
            {
                // Список очистить
                _ItemsListBox.Items.Clear();
                // Если завершена операция и операция нашла сервера - то список заполнить и
                // выбрать запись, совпадающую с названием сервера в настоящий момент
                if (!isStartedReceivingItems && items != null && items.Length != 0)
                {
                    // Добавить записи в список
                    _SelectedItemTextBox.AutoCompleteCustomSource.AddRange(items);
                    // The list is Sorted, so items land in sort order, and the index below has to
                    // be looked up after adding rather than taken from the array.
                    _ItemsListBox.Items.AddRange(items);
                    // Попытаться сделать выбор
                    int index = _ItemsListBox.Items.IndexOf(_SelectedItemTextBox.Text);
                    // The matching entry is preselected and scrolled into view only when the text
                    // box text equals an item exactly.
                    if (index != -1)
                    {
                        _ItemsListBox.SelectedIndex = index;
                        _ItemsListBox.TopIndex = index;
                    }
                }
            }
            finally
            {
                _ItemsListBox.EndUpdate();
            }

            // Runs last so the arrow button reflects the list's final contents and selection; an
            // empty list, including while fetching, disables it.
            _UpdateStateButtonSelectItemFromList();
        }

        private void _UpdateStateButtonSelectItemFromList()
        {
            // Если коллекция не содержит никаких записей, то сделать кнопку недоступной
            if (_ItemsListBox.Items.Count == 0)
            {
                _SelectItemFromListButton.Enabled = false;
                return;
            }

            // Если ничего не выбрано, или выбранное совпадает со строчкой с выбранным - то
            // сделать выбор невозможным
            object selected = _ItemsListBox.SelectedItem;
            // Example: the text box holds "srv1"; selecting "srv1" disables the button, while
            // selecting "srv2" enables it.
            _SelectItemFromListButton.Enabled = selected != null && selected.ToString() != _SelectedItemTextBox.Text;
        }

        #region Интерфейс

        protected void GettingListOfElementsStarted()
        {
            _SetStateOfListOfReceivedItems(true, null);
        }

        protected void SetListOfReceivedItems(string[] items)
        {
            _SetStateOfListOfReceivedItems(false, items);
        }

        protected string SelectedItem
        {
            get
            {
                if (InvokeRequired)
                {
                    // When InvokeRequired is true, the read is routed through
                    // SynchronizeInvoker.Invoke with a lambda that reads this property again; the
                    // setter below does the same for writes.
                    return SynchronizeInvoker.Invoke<string>(this, new SynchronizeInvoker.Invoker<string>(() => SelectedItem));
                }
                else
                {
                    return _SelectedItemTextBox.Text;
                }
            }
            set
            {
                if (InvokeRequired)
                {
                    SynchronizeInvoker.Invoke(this, new SynchronizeInvoker.VoidInvoker(() => SelectedItem = value));
                }
                else
                {
                    _SelectedItemTextBox.Text = value;
                }
            }
        }

        delegate string _GetStringDelegate();
        delegate void _SetStringDelegate();

        /// <summary>
        /// With nothing selected this does nothing. The text change it makes re-runs the
        /// button-state check, which then disables the arrow because the selection and the text now
        /// match.
        /// </summary>
        void _ChooseItemFromList()
        {
            object selected= _ItemsListBox.SelectedItem;
            if(selected != null)
            {
                _SelectedItemTextBox.Text= selected.ToString();
            }
        }

        public string[] AdditionToTheAutoCompleteTheSelectedItem
        {
            get { return _AdditionToTheAutoCompleteTheSelectedItem; }
            set { _AdditionToTheAutoCompleteTheSelectedItem = value; }
        }

        #endregion

        #region Обработчики событий
        private void _UpdatingListOfItemsButton_Click(object sender, EventArgs e)
        {
            GettingListOfElementsStarted();
        }

        private void _SelectItemFromListButton_Click(object sender, EventArgs e)
        {
            _ChooseItemFromList();
        }

        private void _ItemsListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            _UpdateStateButtonSelectItemFromList();
        }

        private void _SelectedItemTextBox_TextChanged(object sender, EventArgs e)
        {
            _UpdateStateButtonSelectItemFromList();
        }

        private void _ItemsListBox_DoubleClick(object sender, EventArgs e)
        {
            _ChooseItemFromList();
        }

        private void ChoiceElement_Load(object sender, EventArgs e)
        {
            // Autocomplete is switched on only at run time, so the designer never applies these
            // settings.
            if (DesignMode)
            {
                return;
            }

            _SelectedItemTextBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
            _SelectedItemTextBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
        }
        #endregion
    }
}
