/*
 * Lets the user pick or type a database name on a server, keeping the server part of a connection
 * string apart from the chosen database. Assigning ConnectionString splits the string in two: the
 * part without the catalog is stored and, when it changes, starts a background listing of the
 * server's databases; the catalog goes into the page's selection. A BackgroundWorker does the
 * listing and runs again while newer requests arrive, and its completion handler shows the list or
 * raises DatabasesAreNotDetected. Every change to the typed name is checked again and turns the
 * wizard's Next button on or off. As an action supplier the page expects BeginTransaction, then
 * Perform, then CommitTransaction or RollbackTransaction, which write its connection string into
 * the wizard or undo that write.
 */
namespace GarneNo.net.Wizard.Pages
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Text;
    using System.Windows.Forms;

    using Foss.FUIS;
    using Foss.FUIS.Wizard;
    using Foss.FUIS.Wizard.Blocks;
    using Foss.FUIS.ActionProgress;
    using System.Runtime.CompilerServices;
    using FUIS = Foss.FUIS;

    /// <summary>
    ///   Страница выбора необходимой базы сервера.
    /// </summary>
    internal class SelectingDatabasePage : ChoiceElement, IActionsConfirmationPageSupplier
    {
        /// <summary>
        ///   Инциализации новый экземпляр страницы выбора базы сервера
        ///   без указания программе установки.
        /// </summary>
        private SelectingDatabasePage() {
            this.InitializeComponent();
        }

        /// <summary>
        ///   Инициализация новый экземпляр страницы выбора базы сервера.
        /// </summary>
        /// <param name="serverDatabaseName">
        ///   Имя установочной базы сервера, в которую производится установка
        ///   программы.
        /// </param>
        public SelectingDatabasePage(string serverDatabaseName) {
            this.InitializeComponent();

            ErrorProviderLayout.SetInternalLayout(
              this._ErrorProvider, new Control[] { this._SelectedItemTextBox });

            this._ServerDatabaseName = serverDatabaseName;

            // The server database name must be stored first, because _FormatToolTipText puts it
            // into the tooltip text that InitializeComponent loaded from resources.
            this._FormatToolTipText(this._SelectedItemTextBox);
        }

        /// <summary>
        ///   Форматирует текст подсказки в соответствии имени установочной базы
        ///   сервера.
        /// </summary>
        /// <param name="control">
        ///   Элемент управления, для которого производится форматирование.
        /// </param>
        private void _FormatToolTipText(Control control) {
            // The tooltip's current text is the format string and _ServerDatabaseName is its only
            // argument, so a second call would format text that is already formatted.
            this._ToolTip.SetToolTip(control, string.Format(
              this._ToolTip.GetToolTip(control), this._ServerDatabaseName));
        }

        /// <summary>
        ///   Строка подключения текущего выбранного установочного сервера.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string ConnectionString {
            // Both accessors lock the page instance, so a get and a set never interleave.
            [MethodImpl(MethodImplOptions.Synchronized)]
            get {
                // The full string is rebuilt on each read from the stored server part and the
                // current selection, so a name the user typed is included.
                return this._SetConnectionStringDatabase(this._ConnectionString, this._Database);
            }

            [MethodImpl(MethodImplOptions.Synchronized)]
            set {
                // A null result from GetInitialCatalog becomes an empty name, which later fails
                // the non-empty check in _RefreshStateNextButton.
                string valueConnectionStringDatabase =
                  this._GetConnectionStringDatabase(value) ?? string.Empty;
                string settableConnectionString =
                  this._RemoveConnectionStringDatabase(value);

                // The comparison uses the part without the catalog, so a string that differs only
                // in its database never queries the server again. Clearing _LastAnalyzedDatabase
                // makes the catalog below apply to the selection again.
                if (this._ConnectionString != settableConnectionString) {
                    this._LastAnalyzedDatabase = null;

                    this._ConnectionString = settableConnectionString;

                    // Список доступных баз данных имеет смысл получать
                    // только, когда параметры подключения к серверу
                    // стали иными (установлены, изменены или удалены).
                    this._RefreshListExistingDatabases();
                }

                // The catalog is copied to the selection only when it differs from the one last
                // applied, so a name the user typed survives repeated assignment of the same
                // string. Example: a string with catalog A selects A; the user types B; assigning
                // that string again leaves B, because A equals _LastAnalyzedDatabase.
                if (this._LastAnalyzedDatabase != valueConnectionStringDatabase) {
                    if (this._Database != valueConnectionStringDatabase) {
                        this._Database = valueConnectionStringDatabase;
                    }

                    this._LastAnalyzedDatabase = valueConnectionStringDatabase;
                }
            }
        }

        private string _SetConnectionStringDatabase(string connectionString, string databaseName) {
            return ManageConnectionString.SetInitialCatalog(connectionString, databaseName);
        }

        private string _GetConnectionStringDatabase(string connectionString) {
            return ManageConnectionString.GetInitialCatalog(connectionString);
        }

        private string _RemoveConnectionStringDatabase(string connectionString) {
            return ManageConnectionString.RemoveInitialCatalog(connectionString);
        }

        /// <summary>
        /// Reads and writes the inherited SelectedItem; there is no separate field for the database
        /// name.
        /// </summary>
        private string _Database {
            get {
                return this.SelectedItem;
            }

            set {
                this.SelectedItem = value;
            }
        }

        /// <summary>
        ///   Делегат, указывающий на метод, возвращающий
        ///   логическое значение.
        /// </summary>
        private delegate bool _GetBoolDelegate();

        /// <summary>
        ///   Рабочий поток, осуществляющий получения списка
        ///   всех имеющихся баз сервере.
        /// </summary>
        private void _GetOfExistingDatabasesBackgroundWorker_DoWork(
          object sender, DoWorkEventArgs e) {
            // Runs on a worker thread. Each pass reads _ConnectionString again, so if the flag
            // shows the server changed during the query, the loop queries again and e.Result keeps
            // only the newest list.
            try {
                while (true) {
                    e.Result = this._GetAllExistingDatabases(this._ConnectionString);

                    if (this._ResultingOnTheBackgroundListOfDatabaseObsolete) {
                        this._ResultingOnTheBackgroundListOfDatabaseObsolete = false;
                    }
                    else {
                        break;
                    }
                }
            }
            catch {
                // Cleared when the query throws, so a stale flag cannot make the next run repeat
                // its query. After a success a request that came late is left for completion.
                this._ResultingOnTheBackgroundListOfDatabaseObsolete = false;
                throw;
            }
        }

        private string[] _GetAllExistingDatabases(string connectionString) {
            return ManagementDatabase.GetAllDatabases(connectionString);
        }

        private void _GetOfExistingDatabasesBackgroundWorker_RunWorkerCompleted(
          object sender, RunWorkerCompletedEventArgs e) {
            // Server settings changed after the worker's last check: the list is read again.
            if (e.Error == null && this._ResultingOnTheBackgroundListOfDatabaseObsolete) {
                this._ResultingOnTheBackgroundListOfDatabaseObsolete = false;
                this._RefreshListExistingDatabases();
                return;
            }

            // On failure the list is set to null, which makes the next ShowPage start a new
            // listing, and the failure is reported.
            if (e.Error == null) {
                this._ExistingDatabases = (string[])e.Result;
            }
            else {
                this._ExistingDatabases = null;
                this.GenerateEventOfUndetectedDatabase(EventArgs.Empty);
            }

            // The list display and the Next button are refreshed with the outcome stored above.
            this._RefreshStateListOfExistingDatabases();
        }

        private void _RefreshStateListOfExistingDatabases() {
            // Can be called from any thread; it calls itself again on the page's UI thread through
            // Invoke before it touches any control.
            if (this.InvokeRequired) {
                this.Invoke(new MethodInvoker(this._RefreshStateListOfExistingDatabases));
            }
            else {
                // While a listing runs, the base class shows its in-progress state instead of a
                // list; that is why _RefreshListExistingDatabases calls this method right after it
                // starts the worker.
                if (this._GetOfExistingDatabasesBackgroundWorker.IsBusy) {
                    this.GettingListOfElementsStarted();
                }
                else {
                    this.SetListOfReceivedItems(this._ExistingDatabases);
                }

                this._RefreshStateNextButton();
            }
        }

        private void _RefreshListExistingDatabases() {
            // Only one listing runs at a time. A request made while one is running only sets the
            // obsolete flag, and the worker loop or the completion handler turns that flag into a
            // new query with the current server settings.
            if (this._GetOfExistingDatabasesBackgroundWorker.IsBusy ==
              false) {
                this._GetOfExistingDatabasesBackgroundWorker.RunWorkerAsync();

                this._RefreshStateListOfExistingDatabases();
            }
            else {
                this._ResultingOnTheBackgroundListOfDatabaseObsolete = true;
            }
        }

        private void _UpdatingListOfItemsButton_Click(object sender, EventArgs e) {
            this._RefreshListExistingDatabases();
        }

        private void SelectingDatabasePage_ShowPage(object sender, FUIS.Wizard.Page.ShowEventArgs e) {
            // The list is fetched on the first show, or after a failed listing (both leave
            // _ExistingDatabases null), unless a listing is still running; otherwise only the
            // shown state is refreshed.
            if (this._ExistingDatabases == null &&
               !this._GetOfExistingDatabasesBackgroundWorker.IsBusy) {
                this._RefreshListExistingDatabases();
            }
            else {
                this._RefreshStateListOfExistingDatabases();
            }
        }

        /// <summary>
        ///   Событие появляется, когда не удается получить список
        ///   всех доступных баз сервера.
        /// </summary>
        public event EventHandler DatabasesAreNotDetected {
            add {
                this.Events.AddHandler(this._KeyEventOfUndetectedDatabase, value);
            }

            remove {
                this.Events.RemoveHandler(this._KeyEventOfUndetectedDatabase, value);
            }
        }

        protected void GenerateEventOfUndetectedDatabase(EventArgs e) {
            // Handlers are read from the inherited Events list under the private key; nothing
            // happens when none are attached.
            var h = (EventHandler)this.Events[this._KeyEventOfUndetectedDatabase];

            if (h != null) {
                h(this, e);
            }
        }

        /// <summary>
        ///   Превращения команды установки базы данных
        ///   в строчное описание текста.
        /// </summary>
        public string[] ActionConfirmationDescriptions {
            get {
                // Gives one line for the confirmation page: the resource text filled with a
                // display form of the full connection string, catalog included.
                var descriptions = new List<string>(1) {
          string.Format(GarneNo.net.Resource.NewConnectionStringText,
            this._GetConnectionStringDisplayForm(this.ConnectionString))};

                return descriptions.ToArray();
            }
        }

        private string _GetConnectionStringDisplayForm(string connectionString) {
            connectionString = ManageConnectionString.Normalize(connectionString);

            return ManageConnectionString.GetDisplayedForm(connectionString);
        }

        private string _GetServerDisplayNameFromConnectionString(string connectionString) {
            return ManageConnectionString.GetServer(connectionString);
        }

        public string Description {
            get {
                return string.Format(GarneNo.net.Resource.ApplyingConnectionPropertiesToServerText, this._ServerDatabaseName);
            }
        }

        /// <summary>
        /// Together with the next guard this keeps the transaction order: Perform,
        /// CommitTransaction and RollbackTransaction need BeginTransaction first, and
        /// BeginTransaction can't be called twice without a commit or rollback between; a wrong
        /// order throws InvalidOperationException.
        /// </summary>
        private void _MakeSureThatTheTransactionIsStarted() {
            if (this._TransactionIsStarted == false) {
                throw new InvalidOperationException();
            }
        }

        private void _MakeSureThatTheTransactionIsNotStarted() {
            if (this._TransactionIsStarted) {
                throw new InvalidOperationException();
            }
        }

        public void BeginTransaction() {
            this._MakeSureThatTheTransactionIsNotStarted();

            // The wizard's connection string is saved at begin so the state before Perform is kept
            // for the duration of the transaction, and a rollback restores it.
            this._PreviousConnectionString = ((GarneNoWizard)this.Master).ConnectionString;

            this._TransactionIsStarted = true;
        }

        /// <summary>
        /// Writes the page's current string, the server part plus the selected name, into the
        /// wizard.
        /// </summary>
        public void Perform(INotificatable actionProgressNotificatable) {
            this._MakeSureThatTheTransactionIsStarted();

            ((GarneNoWizard)this.Master).ConnectionString = this.ConnectionString;
        }

        /// <summary>
        /// A commit keeps the value written by Perform and only drops the saved previous string.
        /// </summary>
        public void CommitTransaction() {
            this._MakeSureThatTheTransactionIsStarted();

            this._ForgetTransaction();
        }

        /// <summary>
        /// Rollback writes _PreviousConnectionString back to the wizard, then clears the
        /// transaction state.
        /// </summary>
        public void RollbackTransaction() {
            this._MakeSureThatTheTransactionIsStarted();

            ((GarneNoWizard)this.Master).ConnectionString = this._PreviousConnectionString;
            this._ForgetTransaction();
        }

        /// <summary>
        /// Resets both fields, so a new BeginTransaction is allowed.
        /// </summary>
        private void _ForgetTransaction() {
            this._PreviousConnectionString = null;
            this._TransactionIsStarted = false;
        }

        private void _RefreshStateNextButton() {
            // When HasNoMaster is true the whole check is skipped, error icon included.
            if (this.HasNoMaster) {
                return;
            }

            var database = this._Database;
            string message = null;

            var maximumDatabaseLength = 128;

            // Example: an empty name sets DatabaseNameNotEmptyText; a 130-character name gives
            // DatabaseLengthText formatted with 128; a 20-character name leaves message null,
            // which clears the error and enables Next.
            if (string.IsNullOrEmpty(database)) {

                message = GarneNo.net.Resource.DatabaseNameNotEmptyText;

            }
            else if (maximumDatabaseLength != 0 && database.Length > maximumDatabaseLength) {

                message = string.Format(
                  GarneNo.net.Resource.DatabaseLengthText, maximumDatabaseLength);
            }

            // SetError with a null message clears the icon. NextEnabled is set only when this page
            // is current, so the check never changes the button while another page is shown.
            this._ErrorProvider.SetError(this._SelectedItemTextBox, message);

            if (this.Master.CurrentPage == this) {
                this.Master.NextEnabled = message == null;
            }
        }
        /// <summary>
        /// Fires on each change of the text, so the Next button follows the typed name at once.
        /// </summary>
        private void _SelectedItemTextBox_TextChanged(object sender, EventArgs e) {
            this._RefreshStateNextButton();
        }

        /// <summary>
        /// Key under which DatabasesAreNotDetected handlers are stored in Events; a new object per
        /// instance keeps the key unique.
        /// </summary>
        private object _KeyEventOfUndetectedDatabase = new object();

        private string _ServerDatabaseName;

        private string _ConnectionString;

        /// <summary>
        /// Catalog last copied from ConnectionString into the selection; null makes the next
        /// assignment copy it again.
        /// </summary>
        private string _LastAnalyzedDatabase;

        /// <summary>
        /// Null until a listing succeeds, and null again after a failed one; ShowPage uses that to
        /// start a new listing.
        /// </summary>
        private string[] _ExistingDatabases;

        /// <summary>
        /// Set when a listing is requested while one is running; the worker loop and the completion
        /// handler read it and clear it.
        /// </summary>
        private bool _ResultingOnTheBackgroundListOfDatabaseObsolete;

        private bool _TransactionIsStarted;

        /// <summary>
        /// Wizard connection string saved by BeginTransaction and written back by
        /// RollbackTransaction.
        /// </summary>
        private string _PreviousConnectionString;

        private IContainer components;

        private System.Windows.Forms.ToolTip _ToolTip;

        private BackgroundWorker _GetOfExistingDatabasesBackgroundWorker;

        private ErrorProvider _ErrorProvider;

        private void SelectingDatabasePage_ResetPage(object sender, EventArgs e) {
            // The next ConnectionString assignment then applies its catalog to the selection even
            // when that catalog hasn't changed.
            this._LastAnalyzedDatabase = null;
        }

        private void SelectingDatabasePage_ValidatePage(object sender, CancelEventArgs e) {
            // This handler never cancels; it sets the pages that follow: confirmation, actions and
            // finish, each a new instance.
            this.SetSequence(
              new ActionsConfirmationPage(),
              new ActionsPage(),
              new FinishPage());
        }

        protected override void Dispose(bool disposing) {
            // The container holds the tooltip and the error provider created in
            // InitializeComponent.
            if (disposing && this.components != null) {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the tooltip, background worker and error provider, applies localized resources
        /// to the inherited controls, and wires the handlers: the worker's DoWork and
        /// RunWorkerCompleted, and the page's ShowPage, ResetPage and ValidatePage.
        /// </summary>
        private void InitializeComponent() {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SelectingDatabasePage));
            this._ToolTip = new System.Windows.Forms.ToolTip(this.components);
            this._GetOfExistingDatabasesBackgroundWorker = new BackgroundWorker();
            this._ErrorProvider = new ErrorProvider(this.components);
            ((ISupportInitialize)this._ErrorProvider).BeginInit();
            this.SuspendLayout();

            resources.ApplyResources(this._TitleOfListLabel, "_TitleOfListLabel");

            resources.ApplyResources(this._NameOfSelectedItemLabel, "_NameOfSelectedItemLabel");

            resources.ApplyResources(this._GettingItemsProgressLabel, "_GettingItemsProgressLabel");

            this._ToolTip.SetToolTip(this._UpdatingListOfItemsButton, resources.GetString("_UpdatingListOfItemsButton.ToolTip"));
            this._UpdatingListOfItemsButton.Click += new EventHandler(this._UpdatingListOfItemsButton_Click);

            this._ToolTip.SetToolTip(this._SelectedItemTextBox, resources.GetString("_SelectedItemTextBox.ToolTip"));
            this._SelectedItemTextBox.TextChanged += new EventHandler(this._SelectedItemTextBox_TextChanged);

            resources.ApplyResources(this._SelectItemFromListButton, "_SelectItemFromListButton");
            this._ToolTip.SetToolTip(this._SelectItemFromListButton, resources.GetString("_SelectItemFromListButton.ToolTip"));

            resources.ApplyResources(this._ItemsListBox, "_ItemsListBox");

            this._GetOfExistingDatabasesBackgroundWorker.DoWork += new DoWorkEventHandler(this._GetOfExistingDatabasesBackgroundWorker_DoWork);
            this._GetOfExistingDatabasesBackgroundWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this._GetOfExistingDatabasesBackgroundWorker_RunWorkerCompleted);

            this._ErrorProvider.ContainerControl = this;

            resources.ApplyResources(this, "$this");
            this.Name = "SelectingDatabasePage";
            this.PageTitleImage = GarneNo.net.Resource.database_image;
            this.ShowPage += new FUIS.Wizard.Page.ShowEventHandler(this.SelectingDatabasePage_ShowPage);
            this.ResetPage += new EventHandler(this.SelectingDatabasePage_ResetPage);
            this.ValidatePage += new CancelEventHandler(this.SelectingDatabasePage_ValidatePage);
            ((ISupportInitialize)this._ErrorProvider).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
