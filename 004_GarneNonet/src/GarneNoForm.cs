/*
 * Main window of a Windows Forms tool that searches a message database on SQL Server or MySQL and
 * shows the hits in a grid. A modal FilterForm collects the criteria. _FillDataGrid turns them
 * into a WHERE clause and loads either one row per message (normal mode) or one joined row per
 * message, recipient and attached file (advanced mode). Cell formatting, the column layout XML,
 * CSV export, statistics and clipboard copy all read the loaded grid by column name. Context-menu
 * commands find the packed file for a message in an incoming folder or in zip archives named in
 * host.cfg, then unpack it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using Foss.FUIS.ErrorUI;
using GarneNo.net.Progress;
using GarneNo.net.Wizard;
using GarneNo.net.Wizard.Pages;
using Ionic.Zip;
using Foss.FUIS;

namespace GarneNo.net
{
    /// <summary>
    /// Форма GarneNo
    /// </summary>
    public class GarneNoForm : Form
    {
        /// <summary>
        /// Criteria dialog created once in the constructor and reused for every search.
        /// _FillDataGrid reads its Search flags and values only after it has closed with OK, and
        /// the current connection, date mode and database type are pushed into it before each
        /// display.
        /// </summary>
        FilterForm _FilterForm;
        /// <summary>
        /// Connection used by every query and handed to the detail forms. Switching to an archive
        /// database rewrites only its initial catalog, so it can point at a different catalog than
        /// _WorkingDatabaseName.
        /// </summary>
        string _ConnectionString;
        /// <summary>
        /// Catalog of the working database, set from the starting connection or the wizard. It is
        /// passed to SelectionDatabaseForm along with the archive list and is left as it is when an
        /// archive database is picked.
        /// </summary>
        string _WorkingDatabaseName;
        /// <summary>
        /// Built by _CreateContextMenu. It is shown on right-clicks over body cells and is also
        /// attached to each read-only editing text box, so its item set follows the database type,
        /// the mode and the folders found at startup.
        /// </summary>
        ContextMenuStrip _ContextMenuStrip;

        /// <summary>
        /// Chooses between the joined per-file query, whose conditions name aliases such as
        /// tableMessages, and the per-message query, whose conditions are subqueries on MESSAGES.
        /// Filter strings, the layout file name, the detail form, the statistics rule and the
        /// context menu items all branch on it.
        /// </summary>
        bool _AdvancedMode;
        /// <summary>
        /// Starts true and stays true for any database type other than SQL Server. Only for SQL
        /// Server is it loaded from settings and toggled by its menu item. It is handed to
        /// FilterForm before each filter dialog.
        /// </summary>
        bool _AllowArbitraryDates = true;
        /// <summary>
        /// Server kind. It picks the query dialect (NOLOCK hints or LOCK IN SHARE MODE), the
        /// backslash escaping, which settings items are hidden and whether the unpack commands are
        /// offered.
        /// </summary>
        DataBaseType _DataBaseType;

        /// <summary>
        /// Values of the host.cfg keys #BE_DIR and #ZIP_DIR. Both stay empty when the install
        /// folder or host.cfg is missing. Directory.Exists is then false for them, so the unpack
        /// items are not added and the folder check refuses to unpack.
        /// </summary>
        string _BeFolderPath = string.Empty;
        string _ArcFolderPath = string.Empty;
        /// <summary>
        /// Install folder taken from the registry or from a fixed fallback. host.cfg is read from
        /// it, and the folder-missing messages quote it.
        /// </summary>
        string _FossMailPath = string.Empty;

        /// <summary>
        /// Database names refilled by _SearchArchiveDatabases every time the archive selection
        /// dialog opens.
        /// </summary>
        List<string> _ArchiveDatabases = new List<string>();
        /// <summary>
        /// Used as a set of archive paths; the values are always null. It holds the archives that
        /// threw while being opened or read. Each unpack command resets it, lookups in the same run
        /// skip its entries, and its names are listed to the user when a package was not found.
        /// </summary>
        Dictionary<string, object> _LockArchives = new Dictionary<string, object>();

        System.ComponentModel.IContainer components = null;
        MenuStrip _MenuStrip;
        ToolStripMenuItem _FileToolStripMenuItem;
        ToolStripMenuItem _ExitToolStripMenuItem;
        ToolStripMenuItem _FilterToolStripMenuItem;
        Panel _Panel;
        DataGridView _DataGridView;
        ToolStripMenuItem _SaveTextToolStripMenuItem;
        ToolStripMenuItem _DatabaseToolStripMenuItem;
        ToolStripMenuItem _StatisticsToolStripMenuItem;
        ToolStripMenuItem _SettingsToolStripMenuItem;
        ToolStripMenuItem _SelectionOfWorkingBaseToolStripMenuItem;
        ToolStripMenuItem _SelectionOfBaseForASelectionToolStripMenuItem;
        ToolStripMenuItem DirectoryForExtractingToolStripMenuItem;
        Label _InfoLabel;
        ToolStripMenuItem _AdvancedModeToolStripMenuItem;
        ToolStripMenuItem _RefreshStripMenuItem;
        ToolStripMenuItem _VersionToolStripMenuItem;
        ToolStripMenuItem _AllowArbitraryDatesToolStripMenuItem;

        #region constructors

        /// <summary>
        /// Конструктор
        /// </summary>
        /// <param name="connectionString">Строка подключения</param>
        /// <param name="baseType">Тип сервера SQL</param>
        public GarneNoForm(DataBaseType baseType, string connectionString)
        {
            // Designer setup must run first, because the steps below set Checked and Visible on
            // the menu items it creates.
            InitializeComponent();

            // The folder paths must be known before _CreateContextMenu runs, since it adds the
            // unpack items only when both folders exist.
            _GetPathFolders();

            this._DataBaseType = baseType;

            // The field has no initializer, so here it is always null and one filter dialog is
            // created for the lifetime of this form, fixed to the starting database type.
            if (_FilterForm == null)
            {
                _FilterForm = new FilterForm(baseType);
            }
            this._ConnectionString = connectionString;
            // Must be set before _CreateContextMenu, which leaves out the whole-selection unpack
            // items in advanced mode.
            this._AdvancedMode = Properties.Settings.Default.AdvancedMode;
            this._AdvancedModeToolStripMenuItem.Checked = this._AdvancedMode;

            // Arbitrary dates are a user choice only on SQL Server. For MySQL or any other type
            // the flag is forced on and its menu item is hidden, so it can never be switched off
            // there.
            if (baseType == DataBaseType.MSSQL)
            {
                this._AllowArbitraryDates = Properties.Settings.Default.AllowArbitraryDates;
                this._AllowArbitraryDatesToolStripMenuItem.Checked = this._AllowArbitraryDates;
            }
            else
            {
                this._AllowArbitraryDates = true;
                this._AllowArbitraryDatesToolStripMenuItem.Visible = false;
            }

            // The starting catalog becomes the working database. Archive selection later offers it
            // back next to the archive list.
            this._WorkingDatabaseName = ManageConnectionString.GetInitialCatalog(this._ConnectionString);

            this._SetFormCaption();

            // Built last, once the paths, the mode and the database type are all in place.
            this._CreateContextMenu();
        }
        /// <summary>
        /// Опрделить папки FossMal32
        /// </summary>
        void _GetPathFolders()
        {
            // Registry.GetValue returns null when the key or value is absent, and the as-cast
            // gives null for a non-string value. Both cases, as well as an empty string, fall back
            // to the fixed default folder below.
            this._FossMailPath = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Foss\FossMail32", "InstallDir", null) as string;
            if (string.IsNullOrEmpty(_FossMailPath))
            {
                _FossMailPath = "C:\\FossMail32";
            }
            // If the folder does not exist, both paths stay empty, and the unpack commands are not
            // offered later.
            if (!Directory.Exists(_FossMailPath))
            {
                return;
            }
            string hostCfgFile = Path.Combine(_FossMailPath, "host.cfg");
            // Any read error, such as a missing host.cfg or a denied file, is swallowed. Whatever
            // paths were found before the error are kept.
            try
            {
                // host.cfg is decoded with the Windows-1251 code page, and all lines are read into
                // memory before parsing.
                string[] lines = File.ReadLines(hostCfgFile, Encoding.GetEncoding(1251)).ToArray();
                foreach (string line in lines)
                {
                    // Scanning stops as soon as both keys have values. A repeat of one key before
                    // the other is found overwrites the first value; repeats after that are never
                    // read.
                    if (!(string.IsNullOrEmpty(_BeFolderPath)) && !(string.IsNullOrEmpty(_ArcFolderPath)))
                    {
                        break;
                    }
                    // Lines starting with a semicolon are comment lines and are skipped.
                    if (line.StartsWith(";"))
                    {
                        continue;
                    }
                    if (line.StartsWith("#BE_DIR"))
                    {
                        // The path is everything after the first '=', untrimmed: "#BE_DIR=D:\in"
                        // gives "D:\in". A matching line with no '=' leaves the path as it was.
                        int index = line.IndexOf('=');
                        if (index != -1)
                        {
                            _BeFolderPath = line.Substring(index + 1);
                        }
                        continue;
                    }
                    if (line.StartsWith("#ZIP_DIR"))
                    {
                        // Same rule as #BE_DIR: the archive folder is the text after the first '='
                        // on a #ZIP_DIR line.
                        int index = line.IndexOf('=');
                        if (index != -1)
                        {
                            _ArcFolderPath= line.Substring(index + 1);
                        }
                        continue;
                    }
                }
            }
            catch (Exception exc)
            { }
        }
        /// <summary>
        /// Создать контекстное меню
        /// </summary>
        void _CreateContextMenu()
        {
            // A new strip replaces the old one, so calling this again after a mode change rebuilds
            // the item list from scratch. Editing controls pick up the new strip the next time
            // EditingControlShowing runs.
            _ContextMenuStrip = new ContextMenuStrip();
            // Items are wired by position: Open is index 0 and Copy index 1. Inserting anything
            // before them shifts every index used by the Click hookups below.
            _ContextMenuStrip.Items.Add(Resource.OpenText);
            _ContextMenuStrip.Items[0].Click += _Open_Click;
            _ContextMenuStrip.Items.Add(Resource.CopyText);
            _ContextMenuStrip.Items[1].Click += _Copy_Click;

            // Unpack commands exist only for SQL Server, and only when both host.cfg folders exist
            // at the moment the menu is built. The separator takes index 2, so the single-message
            // unpack items sit at 3 and 4.
            if (_DataBaseType == DataBaseType.MSSQL)
            {
                if (Directory.Exists(_BeFolderPath) && Directory.Exists(_ArcFolderPath))
                {
                    _ContextMenuStrip.Items.Add(new ToolStripSeparator());
                    _ContextMenuStrip.Items.Add(Resource.UnpackFPKText);
                    _ContextMenuStrip.Items[3].Click += _UnpackFPKText_Click;
                    _ContextMenuStrip.Items.Add(Resource.UnpackFilesFPKText);
                    _ContextMenuStrip.Items[4].Click += _UnpackFilesFPKText_Click;

                    // Whole-selection unpack items (indexes 5 and 6) are offered only in normal
                    // mode, where each grid row is a message rather than a joined recipient and
                    // file row.
                    if (!(_AdvancedMode))
                    {
                        _ContextMenuStrip.Items.Add(Resource.UnpackSelectionFPKTExt);
                        _ContextMenuStrip.Items[5].Click += _UnpackSelectionFPKTExt_Click;
                        _ContextMenuStrip.Items.Add(Resource.UnpackSelectionFilesText);
                        _ContextMenuStrip.Items[6].Click += _UnpackSelectionFilesText_Click;
                    }
                }
            }
            // The settings items below are hidden only for MySQL. For SQL Server the method ends
            // here, with those items left as the designer made them.
            if (_DataBaseType != DataBaseType.MySQL)
            {
                return;
            }
            // For MySQL the archive selection, working database wizard and unpack folder items are
            // hidden. The archive lookup uses SqlConnection, and the unpack commands are never
            // added for that type.
            if (_SelectionOfBaseForASelectionToolStripMenuItem != null)
            {
                _SelectionOfBaseForASelectionToolStripMenuItem.Visible = false;
            }
            if (_SelectionOfWorkingBaseToolStripMenuItem != null)
            {
                _SelectionOfWorkingBaseToolStripMenuItem.Visible = false;
            }
            if (DirectoryForExtractingToolStripMenuItem != null)
            {
                DirectoryForExtractingToolStripMenuItem.Visible = false;
            }
        }
        /// <summary>
        /// Главнпя форма зарузилась
        /// </summary>
        void GarneNoForm_Shown(object sender, EventArgs e)
        {
            try
            {
                // Any error while reading the saved window settings is caught below, leaving the
                // designer size and position.
                int windowState = Properties.Settings.Default.MainFormWindowState;
                // 0, 1 and 2 mirror the values written in GarneNoForm_FormClosing. For maximized
                // (0), the saved location and size are not applied.
                if (windowState == 0)
                {
                    this.WindowState = FormWindowState.Maximized;
                }
                else
                {
                    switch (windowState)
                    {
                        case 1:
                            this.WindowState = FormWindowState.Minimized;
                            break;
                        case 2:
                            this.WindowState = FormWindowState.Normal;
                            break;
                    }

                    // For code 1, code 2 and any other stored number, the saved location and size
                    // are applied. An unknown number leaves the window state as it was.
                    this.Location = Properties.Settings.Default.MainFormLocation;

                    this.Width = Properties.Settings.Default.MainFormWidth;

                    this.Height = Properties.Settings.Default.MainFormHeight;
                }
            }
            catch
            { }

            // The dialog gets the current connection, date mode and database type each time,
            // because the menus can change them between displays.
            this._FilterForm.ConnectionString = this._ConnectionString;
            this._FilterForm.AllowArbitraryDates = this._AllowArbitraryDates;
            this._FilterForm.CurrentDataBaseType = this._DataBaseType;

            // Cancel leaves the grid empty until the filter is opened again from the menu.
            if (_FilterForm.ShowDialog() == DialogResult.Cancel) return;
            _FillDataGrid();
        }

        void _ExitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        #endregion

        #region fill data grid view

        void _FillDataGrid()
        {
            // Any failure while building the query, loading or labelling is shown through
            // ExceptionForm. The using block restores the cursor before the handler runs.
            try
            {
                using (new SystemWaitCursor())
                {
                    // Detaching the old source first means a failed query leaves an empty grid,
                    // not the previous result.
                    _DataGridView.DataSource = null;

                    if (this._FilterForm == null) throw new ApplicationException();
                    // sbCommands gathers the WHERE conditions joined by " AND ". Each block adds
                    // the separator only when something is already there, so the first condition
                    // has none. In advanced mode conditions name the join aliases of
                    // _FillDataGridAdvanceMode. In normal mode they become IN subqueries on
                    // MESSAGES.ID or MESSAGES.X400.
                    StringBuilder sbCommands = new StringBuilder();

                    // Text filters are substring matches: the escaped value is placed between %
                    // wildcards, so "abc" becomes LIKE '%abc%'.
                    if (_FilterForm.SearchBySenderAddress == true)
                    {
                        if (this._AdvancedMode)
                        {
                            // tableX400Mes is the sender address joined in the advanced query, so
                            // the full address is tested directly on each row.
                            sbCommands.Append(String.Format("tableX400Mes.FULLADDRESS LIKE '%{0}%'", _EscapeSqlValue(_FilterForm.SenderAddress)));
                        }
                        else
                        {
                            // Normal mode has only the message's X400 id, so the sender address is
                            // checked by looking the id up among matching X400 rows.
                            sbCommands.Append(String.Format("MESSAGES.X400 IN (SELECT ID FROM X400 WHERE FULLADDRESS LIKE '%{0}%')", _EscapeSqlValue(_FilterForm.SenderAddress)));
                        }
                    }
                    // Sender address parts are collected separately so that normal mode can put
                    // them in one X400 subquery. For example, C "RU" and ADMD "x" give
                    // MESSAGES.X400 IN (SELECT ID FROM X400 WHERE C LIKE '%RU%' AND ADMD LIKE
                    // '%x%'), and both parts must hold for the same address.
                    StringBuilder sbX400Mess = new StringBuilder();
                    if (_FilterForm.SearchByCSender == true)
                    {
                        if (this._AdvancedMode)
                        {
                            sbX400Mess.Append(String.Format("tableX400Mes.C LIKE '%{0}%'", _EscapeSqlValue(this._FilterForm.CSender)));
                        }
                        else
                        {
                            sbX400Mess.Append(String.Format("C LIKE '%{0}%'", _EscapeSqlValue(this._FilterForm.CSender)));
                        }
                    }
                    // Each further part is joined with AND inside its own builder, following the
                    // same rule as sbCommands.
                    if (_FilterForm.SearchByADMDSender == true)
                    {
                        if (sbX400Mess.Length > 0) sbX400Mess.Append(" AND ");
                        if (this._AdvancedMode)
                        {
                            sbX400Mess.Append(String.Format("tableX400Mes.ADMD LIKE '%{0}%'", _EscapeSqlValue(_FilterForm.ADMDSender)));
                        }
                        else
                        {
                            sbX400Mess.Append(String.Format("ADMD LIKE '%{0}%'", _EscapeSqlValue(_FilterForm.ADMDSender)));
                        }
                    }
                    if (_FilterForm.SearchByPRMDSender == true)
                    {
                        if (sbX400Mess.Length > 0) sbX400Mess.Append(" AND ");

                        if (this._AdvancedMode)
                        {
                            sbX400Mess.Append(String.Format("tableX400Mes.PRMD LIKE '%{0}%'", _EscapeSqlValue(_FilterForm.PRMDSender)));
                        }
                        else
                        {
                            sbX400Mess.Append(String.Format("PRMD LIKE '%{0}%'", _EscapeSqlValue(_FilterForm.PRMDSender)));
                        }
                    }

                    if (_FilterForm.SearchByORGSender == true)
                    {
                        if (sbX400Mess.Length > 0) sbX400Mess.Append(" AND ");

                        if (this._AdvancedMode)
                        {
                            sbX400Mess.Append(String.Format("tableX400Mes.ORG LIKE '%{0}%'", _EscapeSqlValue(_FilterForm.ORGSender)));
                        }
                        else
                        {
                            sbX400Mess.Append(String.Format("ORG LIKE '%{0}%'", _EscapeSqlValue(_FilterForm.ORGSender)));
                        }
                    }

                    if (_FilterForm.SearchByOUSender == true)
                    {
                        if (sbX400Mess.Length > 0) sbX400Mess.Append(" AND ");

                        if (this._AdvancedMode)
                        {
                            sbX400Mess.Append(String.Format("tableX400Mes.OU LIKE '%{0}%'", _EscapeSqlValue(_FilterForm.OUSender)));
                        }
                        else
                        {
                            sbX400Mess.Append(String.Format("OU LIKE '%{0}%'", _EscapeSqlValue(_FilterForm.OUSender)));
                        }
                    }

                    if (_FilterForm.SearchByPNSender == true)
                    {
                        if (sbX400Mess.Length > 0) sbX400Mess.Append(" AND ");

                        if (this._AdvancedMode)
                        {
                            sbX400Mess.Append(String.Format("tableX400Mes.PN LIKE '%{0}%'", _EscapeSqlValue(_FilterForm.PNSender)));
                        }
                        else
                        {
                            sbX400Mess.Append(String.Format("PN LIKE '%{0}%'", _EscapeSqlValue(_FilterForm.PNSender)));
                        }
                    }
                    // The sender parts are added as one block. Advanced mode inserts them as they
                    // are, since tableX400Mes is already joined; normal mode wraps them in the
                    // X400 subquery.
                    if (sbX400Mess.Length > 0)
                    {
                        if (sbCommands.Length > 0) sbCommands.Append(" AND ");
                        if (this._AdvancedMode)
                        {
                            sbCommands.Append(sbX400Mess.ToString());
                        }
                        else
                        {
                            sbCommands.Append(String.Format("MESSAGES.X400 IN (SELECT ID FROM X400 WHERE {0})", sbX400Mess.ToString()));
                        }
                    }
                    // Priority is also a LIKE substring test on PR, not an equality test.
                    if (_FilterForm.SearchByPriority == true)
                    {
                        if (sbCommands.Length > 0) sbCommands.Append(" AND ");
                        if (this._AdvancedMode)
                        {
                            sbCommands.Append(String.Format("tableMessages.PR LIKE '%{0}%'", _EscapeSqlValue(_FilterForm.Priority)));
                        }
                        else
                        {
                            sbCommands.Append(String.Format("MESSAGES.PR LIKE '%{0}%'", _EscapeSqlValue(_FilterForm.Priority)));
                        }
                    }
                    if (_FilterForm.SearchBySubject == true)
                    {
                        if (sbCommands.Length > 0) sbCommands.Append(" AND ");
                        if (this._AdvancedMode)
                        {
                            sbCommands.Append(String.Format("tableMessages.TH LIKE '%{0}%'", _EscapeSqlValue(_FilterForm.Subject)));
                        }
                        else
                        {
                            sbCommands.Append(String.Format("MESSAGES.TH LIKE '%{0}%'", _EscapeSqlValue(_FilterForm.Subject)));
                        }
                    }
                    // Recipient direction: in normal mode a message matches when any of its
                    // recipients has a matching DIR. In advanced mode the row's own recipient must
                    // match, so other recipients of the same message drop out.
                    if (_FilterForm.SearchByDir == true)
                    {
                        if (sbCommands.Length > 0) sbCommands.Append(" AND ");
                        if (this._AdvancedMode)
                        {
                            sbCommands.Append(String.Format("tableRecipients.DIR LIKE '%{0}%'", _EscapeSqlValue(_FilterForm.Dir)));
                        }
                        else
                        {
                            sbCommands.Append(String.Format("MESSAGES.ID IN (SELECT MESSAGEID FROM RECIPIENTS WHERE DIR LIKE '%{0}%')", _EscapeSqlValue(_FilterForm.Dir)));
                        }
                    }
                    // Filters on MESSAGEIN, the message identifier the unpack commands later
                    // search for in file and entry names.
                    if (_FilterForm.SearchByIN == true)
                    {
                        if (sbCommands.Length > 0) sbCommands.Append(" AND ");
                        if (this._AdvancedMode)
                        {
                            sbCommands.Append(String.Format("tableMessages.MESSAGEIN LIKE '%{0}%'", _EscapeSqlValue(_FilterForm.IN)));
                        }
                        else
                        {
                            sbCommands.Append(String.Format("MESSAGES.MESSAGEIN LIKE '%{0}%'", _EscapeSqlValue(_FilterForm.IN)));
                        }
                    }
                    if (_FilterForm.SearchByHost == true)
                    {
                        if (sbCommands.Length > 0) sbCommands.Append(" AND ");
                        if (this._AdvancedMode)
                        {
                            sbCommands.Append(String.Format("tableMessages.FROM_HOST LIKE '%{0}%'", _EscapeSqlValue(_FilterForm.Host)));
                        }
                        else
                        {
                            sbCommands.Append(String.Format("MESSAGES.FROM_HOST LIKE '%{0}%'", _EscapeSqlValue(_FilterForm.Host)));
                        }
                    }
                    // Time bounds are inserted unquoted, as the text of the FilterForm property,
                    // and are inclusive at both ends. The same pattern follows for IT, FTIME,
                    // QUEUEREPORTS.REPORTDATE and ST.
                    if (_FilterForm.SearchByTimeReceiptFromKnot == true)
                    {
                        if (sbCommands.Length > 0) sbCommands.Append(" AND ");
                        if (this._AdvancedMode)
                        {
                            sbCommands.Append(String.Format("tableMessages.IT >= {0}", _FilterForm.TimeReceiptFromKnot));
                        }
                        else
                        {
                            sbCommands.Append(String.Format("MESSAGES.IT >= {0}", _FilterForm.TimeReceiptFromKnot));
                        }
                    }
                    if (_FilterForm.SearchByTimeReceiptByKnot == true)
                    {
                        if (sbCommands.Length > 0) sbCommands.Append(" AND ");
                        if (this._AdvancedMode)
                        {
                            sbCommands.Append(String.Format("tableMessages.IT <= {0}", _FilterForm.TimeReceiptByKnot));
                        }
                        else
                        {
                            sbCommands.Append(String.Format("MESSAGES.IT <= {0}", _FilterForm.TimeReceiptByKnot));
                        }
                    }
                    // User wildcards are mapped to SQL ones before escaping: "rep*.tx?" becomes
                    // "rep%.tx_". Advanced mode matches that as a prefix ('rep%.tx_%'). Normal
                    // mode matches it anywhere in the name ('%rep%.tx_%').
                    if (_FilterForm.SearchByFileName == true)
                    {
                        string fileName = _FilterForm.FileName;
                        fileName = fileName.Replace("*", "%");
                        fileName = fileName.Replace("?", "_");

                        if (sbCommands.Length > 0) sbCommands.Append(" AND ");
                        if (this._AdvancedMode)
                        {
                            sbCommands.Append(String.Format("tableFileList.FILENAME LIKE '{0}%'", _EscapeSqlValue(fileName)));
                        }
                        else
                        {
                            sbCommands.Append(String.Format("MESSAGES.ID IN ( SELECT MESSAGEID FROM FILELIST WHERE FILENAME LIKE '%{0}%')", _EscapeSqlValue(fileName)));
                        }
                    }
                    // In normal mode each file time bound is a separate FILELIST subquery, so the
                    // lower and upper bound may be met by different files of one message. In
                    // advanced mode both bounds apply to the same joined file row.
                    if (_FilterForm.SearchByTimeFromFileCreation == true)
                    {
                        if (sbCommands.Length > 0) sbCommands.Append(" AND ");
                        if (this._AdvancedMode)
                        {
                            sbCommands.Append(String.Format("tableFileList.FTIME >= {0}", _FilterForm.FromFileTimeCreation));
                        }
                        else
                        {
                            sbCommands.Append(String.Format("MESSAGES.ID IN ( SELECT MESSAGEID FROM FILELIST WHERE FTIME >= {0})", _FilterForm.FromFileTimeCreation));
                        }
                    }
                    if (_FilterForm.SearchByTimeByFileCreation == true)
                    {
                        if (sbCommands.Length > 0) sbCommands.Append(" AND ");
                        if (this._AdvancedMode)
                        {
                            sbCommands.Append(String.Format("tableFileList.FTIME <= {0}", _FilterForm.ByFileTimeCreation));
                        }
                        else
                        {
                            sbCommands.Append(String.Format("MESSAGES.ID IN ( SELECT MESSAGEID FROM FILELIST WHERE FTIME <= {0})", _FilterForm.ByFileTimeCreation));
                        }
                    }
                    // Send-time filters use QUEUEREPORTS.REPORTDATE. In normal mode a message
                    // matches through any of its queue reports. In advanced mode the report must
                    // be the one joined for the row's recipient direction.
                    if (_FilterForm.SearchByTimeReceiptFromWithKnot == true)
                    {
                        if (sbCommands.Length > 0) sbCommands.Append(" AND ");
                        if (this._AdvancedMode)
                        {
                            sbCommands.Append(String.Format("tableQueuereports.REPORTDATE >= {0}", _FilterForm.TimeReceiptFromWithKnot));
                        }
                        else
                        {
                            sbCommands.Append(String.Format("MESSAGES.ID IN ( SELECT MESSAGEID FROM QUEUEREPORTS WHERE REPORTDATE >= {0})", _FilterForm.TimeReceiptFromWithKnot));
                        }

                    }
                    if (_FilterForm.SearchByTimeReceiptByWithKnot == true)
                    {
                        if (sbCommands.Length > 0) sbCommands.Append(" AND ");
                        if (this._AdvancedMode)
                        {
                            sbCommands.Append(String.Format("tableQueuereports.REPORTDATE <= {0}", _FilterForm.TimeReceiptByWithKnot));
                        }
                        else
                        {
                            sbCommands.Append(String.Format("MESSAGES.ID IN ( SELECT MESSAGEID FROM QUEUEREPORTS WHERE REPORTDATE <= {0})", _FilterForm.TimeReceiptByWithKnot));
                        }
                    }
                    if (_FilterForm.SearchByTimeFromMessageCreation == true)
                    {
                        if (sbCommands.Length > 0) sbCommands.Append(" AND ");
                        if (this._AdvancedMode)
                        {
                            sbCommands.Append(String.Format("tableMessages.ST >= {0}", _FilterForm.FromMessageTimeCreation));
                        }
                        else
                        {
                            sbCommands.Append(String.Format("MESSAGES.ST >= {0}", _FilterForm.FromMessageTimeCreation));
                        }
                    }
                    if (_FilterForm.SearchByTimeByMessageCreation == true)
                    {
                        if (sbCommands.Length > 0) sbCommands.Append(" AND ");
                        if (this._AdvancedMode)
                        {
                            sbCommands.Append(String.Format("tableMessages.ST <= {0}", _FilterForm.ByMessageTimeCreation));
                        }
                        else
                        {
                            sbCommands.Append(String.Format("MESSAGES.ST <= {0}", _FilterForm.ByMessageTimeCreation));
                        }
                    }
                    // Recipient full address: normal mode nests RECIPIENTS and X400 subqueries, so
                    // a message matches if any recipient's address contains the text.
                    if (_FilterForm.SearchByRecipientAddress == true)
                    {
                        if (sbCommands.Length > 0) sbCommands.Append(" AND ");
                        if (this._AdvancedMode)
                        {
                            sbCommands.Append(String.Format("tableX400Recp.FULLADDRESS LIKE '%{0}%'", _EscapeSqlValue(_FilterForm.RecipientAddress)));
                        }
                        else
                        {
                            sbCommands.Append(String.Format("MESSAGES.ID IN (SELECT MESSAGEID FROM RECIPIENTS WHERE RECIPIENTS.RECIPIENT IN (SELECT ID FROM X400 WHERE FULLADDRESS LIKE '%{0}%'))", _EscapeSqlValue(_FilterForm.RecipientAddress)));
                        }

                    }
                    // Recipient address parts are handled like the sender parts. In normal mode
                    // they share one X400 subquery, so every part must match the same recipient
                    // address.
                    StringBuilder sbX400Recp = new StringBuilder();
                    if (_FilterForm.SearchByCRecipient == true)
                    {
                        if (this._AdvancedMode)
                        {
                            sbX400Recp.Append(String.Format("tableX400Recp.C LIKE '%{0}%'", _EscapeSqlValue(this._FilterForm.CRecipient)));
                        }
                        else
                        {
                            sbX400Recp.Append(String.Format("C LIKE '%{0}%'", _EscapeSqlValue(this._FilterForm.CRecipient)));
                        }
                    }
                    if (_FilterForm.SearchByADMDRecipient == true)
                    {
                        if (sbX400Recp.Length > 0) sbX400Recp.Append(" AND ");
                        if (this._AdvancedMode)
                        {
                            sbX400Recp.Append(String.Format("tableX400Recp.ADMD LIKE '%{0}%'", _EscapeSqlValue(_FilterForm.ADMDRecipient)));
                        }
                        else
                        {
                            sbX400Recp.Append(String.Format("ADMD LIKE '%{0}%'", _EscapeSqlValue(_FilterForm.ADMDRecipient)));
                        }
                    }
                    if (_FilterForm.SearchByPRMDRecipient == true)
                    {
                        if (sbX400Recp.Length > 0) sbX400Recp.Append(" AND ");

                        if (this._AdvancedMode)
                        {
                            sbX400Recp.Append(String.Format("tableX400Recp.PRMD LIKE '%{0}%'", _EscapeSqlValue(_FilterForm.PRMDRecipient)));
                        }
                        else
                        {
                            sbX400Recp.Append(String.Format("PRMD LIKE '%{0}%'", _EscapeSqlValue(_FilterForm.PRMDRecipient)));
                        }
                    }

                    if (_FilterForm.SearchByORGRecipient == true)
                    {
                        if (sbX400Recp.Length > 0) sbX400Recp.Append(" AND ");

                        if (this._AdvancedMode)
                        {
                            sbX400Recp.Append(String.Format("tableX400Recp.ORG LIKE '%{0}%'", _EscapeSqlValue(_FilterForm.ORGRecipient)));
                        }
                        else
                        {
                            sbX400Recp.Append(String.Format("ORG LIKE '%{0}%'", _EscapeSqlValue(_FilterForm.ORGRecipient)));
                        }
                    }

                    if (_FilterForm.SearchByOURecipient == true)
                    {
                        if (sbX400Recp.Length > 0) sbX400Recp.Append(" AND ");

                        if (this._AdvancedMode)
                        {
                            sbX400Recp.Append(String.Format("tableX400Recp.OU LIKE '%{0}%'", _EscapeSqlValue(_FilterForm.OURecipient)));
                        }
                        else
                        {
                            sbX400Recp.Append(String.Format("OU LIKE '%{0}%'", _EscapeSqlValue(_FilterForm.OURecipient)));
                        }
                    }

                    if (_FilterForm.SearchByPNRecipient == true)
                    {
                        if (sbX400Recp.Length > 0) sbX400Recp.Append(" AND ");
                        if (this._AdvancedMode)
                        {
                            sbX400Recp.Append(String.Format("tableX400Recp.PN LIKE '%{0}%'", _EscapeSqlValue(_FilterForm.PNRecipient)));
                        }
                        else
                        {
                            sbX400Recp.Append(String.Format("PN LIKE '%{0}%'", _EscapeSqlValue(_FilterForm.PNRecipient)));
                        }
                    }
                    // The recipient parts are added as a block, wrapped in the RECIPIENTS/X400
                    // subquery in normal mode.
                    if (sbX400Recp.Length > 0)
                    {
                        if (sbCommands.Length > 0) sbCommands.Append(" AND ");
                        if (this._AdvancedMode)
                        {
                            sbCommands.Append(sbX400Recp.ToString());
                        }
                        else
                        {
                            sbCommands.Append(String.Format("MESSAGES.ID IN (SELECT MESSAGEID FROM RECIPIENTS WHERE RECIPIENTS.RECIPIENT IN (SELECT ID FROM X400 WHERE {0}))", sbX400Recp.ToString()));
                        }
                    }
                    // Status filtering is skipped when all four boxes are checked and also when
                    // none are. Otherwise each checked status adds its own condition, and the
                    // conditions are combined with AND.
                    if (!(_FilterForm.SearchByDelivered && _FilterForm.SearchBySent && _FilterForm.SearchByFailedDelivery && _FilterForm.SearchByRead))
                    {
                        if (_FilterForm.SearchByDelivered || _FilterForm.SearchBySent || _FilterForm.SearchByFailedDelivery || _FilterForm.SearchByRead)
                        {
                            // Read means a type-2 report with code 0. Delivered means a type-1
                            // report with code 0, and failed means a type-1 report with a non-zero
                            // code. In normal mode each is a separate subquery, so delivered plus
                            // failed matches a message that has both kinds of report for different
                            // recipients.
                            if (_FilterForm.SearchByRead)
                            {
                                if (sbCommands.Length > 0) sbCommands.Append(" AND ");

                                if (this._AdvancedMode)
                                {
                                    sbCommands.Append("tableReportsRead.REPORTTYPE = 2 AND tableReportsRead.REPORT = 0");
                                }
                                else
                                {
                                    sbCommands.Append("MESSAGES.ID IN (SELECT MESSAGEID FROM REPORTS WHERE REPORTTYPE = 2 AND REPORT = 0)");
                                }
                            }
                            if (_FilterForm.SearchByDelivered)
                            {
                                if (sbCommands.Length > 0) sbCommands.Append(" AND ");
                                if (this._AdvancedMode)
                                {
                                    // tableReportsDelivery is already limited to REPORTTYPE 1 by
                                    // its join condition, so only the code is tested here.
                                    sbCommands.Append("tableReportsDelivery.REPORT = 0");
                                }
                                else
                                {
                                    sbCommands.Append("MESSAGES.ID IN (SELECT MESSAGEID FROM REPORTS WHERE REPORTTYPE = 1 AND REPORT = 0)");
                                }
                            }
                            if (_FilterForm.SearchBySent)
                            {
                                if (sbCommands.Length > 0) sbCommands.Append(" AND ");
                                if (this._AdvancedMode)
                                {
                                    // tableQueuereports comes from a LEFT JOIN, so a non-null
                                    // REPORTDATE is what marks a row that has a queue report.
                                    sbCommands.Append("tableQueuereports.REPORTDATE IS NOT NULL");
                                }
                                else
                                {
                                    sbCommands.Append("MESSAGES.ID IN (SELECT MESSAGEID FROM QUEUEREPORTS)");
                                }
                            }
                            if (_FilterForm.SearchByFailedDelivery)
                            {
                                if (sbCommands.Length > 0) sbCommands.Append(" AND ");

                                if (this._AdvancedMode)
                                {
                                    sbCommands.Append("tableReportsDelivery.REPORTTYPE = 1 AND tableReportsDelivery.REPORT != 0");
                                }
                                else
                                {
                                    sbCommands.Append("MESSAGES.ID IN (SELECT MESSAGEID FROM REPORTS WHERE REPORTTYPE = 1 AND REPORT != 0)");
                                }
                            }
                        }
                    }
                    // Both fillers bind a new DataTable to the grid. The column names used below
                    // come from their SELECT lists and aliases.
                    if (this._AdvancedMode)
                    {
                        _FillDataGridAdvanceMode(sbCommands);
                    }
                    else
                    {
                        _FillDataGridNormalMode(sbCommands);
                    }

                    #region фиксаиця текста
                    // ID is loaded but kept hidden. _ShowConfigForm also leaves out column 0,
                    // where both queries put it.
                    if (_DataGridView.Columns["ID"] != null) _DataGridView.Columns["ID"].Visible = false;
                    // Each relabel checks that the column exists, because the normal query lacks
                    // the file, recipient and report columns of the advanced one.
                    if (_DataGridView.Columns["MESSAGEIN"] != null) _DataGridView.Columns["MESSAGEIN"].HeaderText = Resource.MessageInText;
                    if (_DataGridView.Columns["FILENAME"] != null) _DataGridView.Columns["FILENAME"].HeaderText = Resource.FileNameText;
                    if (_DataGridView.Columns["FSIZE"] != null) _DataGridView.Columns["FSIZE"].HeaderText = Resource.FileSizeText;
                    if (_DataGridView.Columns["FTIME"] != null) _DataGridView.Columns["FTIME"].HeaderText = Resource.FileTimeCreationText;
                    if (_DataGridView.Columns["X400_RECIPIENT"] != null) _DataGridView.Columns["X400_RECIPIENT"].HeaderText = Resource.RecipientAddressText;
                    if (_DataGridView.Columns["DIR"] != null) _DataGridView.Columns["DIR"].HeaderText = Resource.DirectionOfTheRecipientText;
                    if (_DataGridView.Columns["XT"] != null) _DataGridView.Columns["XT"].HeaderText = Resource.TimeOfSendFromAKnotText;
                    if (_DataGridView.Columns["RCODE"] != null) _DataGridView.Columns["RCODE"].HeaderText = Resource.DeliveryText;
                    if (_DataGridView.Columns["RTR"] != null) _DataGridView.Columns["RTR"].HeaderText = Resource.RTRText;
                    if (_DataGridView.Columns["ERCODE"] != null) _DataGridView.Columns["ERCODE"].HeaderText = Resource.ReadingText;
                    if (_DataGridView.Columns["RTP"] != null) _DataGridView.Columns["RTP"].HeaderText = Resource.RTPText;
                    if (_DataGridView.Columns["ST"] != null) _DataGridView.Columns["ST"].HeaderText = Resource.TimeToCreateMessageText;
                    if (_DataGridView.Columns["IT"] != null)
                    {
                        _DataGridView.Columns["IT"].HeaderText = Resource.ReceiptByKnotText;
                        // Newest receipt first. IT values in yyyyMMddHHmmss form sort in time
                        // order, whether they are stored as text or as numbers.
                        _DataGridView.Sort(_DataGridView.Columns["IT"], ListSortDirection.Descending);
                    }
                    if (_DataGridView.Columns["FULLADDRESS"] != null) _DataGridView.Columns["FULLADDRESS"].HeaderText = Resource.SenderAddressText;
                    if (_DataGridView.Columns["X400_SENDER"] != null) _DataGridView.Columns["X400_SENDER"].HeaderText = Resource.SenderAddressText;
                    if (_DataGridView.Columns["FIRST_HOST"] != null) _DataGridView.Columns["FIRST_HOST"].HeaderText = Resource.FirstHostText;
                    if (_DataGridView.Columns["TH"] != null) _DataGridView.Columns["TH"].HeaderText = Resource.SubjectText;
                    if (_DataGridView.Columns["PR"] != null) _DataGridView.Columns["PR"].HeaderText = Resource.PriorityText;
                    if (_DataGridView.Columns["SIZEOFMESS"] != null) _DataGridView.Columns["SIZEOFMESS"].HeaderText = Resource.MessageSizeText;
                    if (_DataGridView.Columns["RECPNUMBER"] != null) _DataGridView.Columns["RECPNUMBER"].HeaderText = Resource.NumberOfRecipientsText;
                    if (_DataGridView.Columns["FILENUMBER"] != null) _DataGridView.Columns["FILENUMBER"].HeaderText = Resource.NumberOfAttachmentsText;
                    if (_DataGridView.Columns["FROM_HOST"] != null) _DataGridView.Columns["FROM_HOST"].HeaderText = Resource.ReceivedFromKnotText;
                    if (_DataGridView.Columns["MESS_TYPE"] != null) _DataGridView.Columns["MESS_TYPE"].HeaderText = Resource.MessageTypeText;
                    if (_DataGridView.Columns["RT"] != null) _DataGridView.Columns["RT"].HeaderText = Resource.ReportsText;
                    #endregion

                    // The saved layout is applied after the default headers, so header text,
                    // order, width and visibility from the XML file take precedence.
                    this._SetInDataGridViewConfigValue();

                    // DisplayedCells sizes columns from the rows currently on screen only, not
                    // from the whole result.
                    this._DataGridView.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.DisplayedCells);


                    #region текст для информационной метки 

                    if (this._DataGridView.Rows != null )
                    {

                        // Advanced mode counts grid rows, not distinct messages, and sums FSIZE
                        // over them. A message with 2 files and 3 recipients fills at least 6
                        // rows, and each of its file sizes is added once per row.
                        if (_AdvancedMode == true)
                        {
                            int countMess = 0;
                            long byteMess = 0;

                            for (int rowIndex = 0; rowIndex < this._DataGridView.Rows.Count; rowIndex++)
                            {
                                countMess += 1;

                                DataGridViewCell dCell = _DataGridView.Rows[rowIndex].Cells["FSIZE"];
                                if (dCell != null)
                                {
                                    // The unboxing cast expects FSIZE to arrive as an int. Any
                                    // other type throws and sends the whole fill to the error
                                    // handler.
                                    byteMess += (int)dCell.Value;
                                }
                               
                            }

                            // разбиение числа байтов на группы по три цифры
                            string byteText = string.Empty;
                            // Digits are grouped in threes from the right, with the first group
                            // taking Length % 3 digits. 1234567 gives "1 234 567 " and 123456
                            // gives "123 456 ". Every group, including the last, is followed by a
                            // space.
                            string byteValue = byteMess.ToString();
                            int position = byteValue.Length % 3;
                            try
                            {
                                if (position != 0)
                                {
                                    byteText += String.Format("{0} ", byteValue.Substring(0, position));
                                }
                                while (position < byteValue.Length)
                                {
                                    byteText += String.Format("{0} ", byteValue.Substring(position, 3));
                                    position += 3;
                                }
                            }
                            catch
                            {
                                // If the grouping fails, the plain number is shown instead.
                                byteText = byteMess.ToString();
                            }
                            this._InfoLabel.Text = String.Format(Resource.AdnancedModeStatusText, countMess.ToString(), String.Format(Resource.ByteText, byteText));

                        }
                        else
                        {

                            // Normal mode has one row per message, so the row count is the message
                            // count.
                            this._InfoLabel.Text = String.Format(Resource.MessageCountText, _DataGridView.Rows.Count.ToString());
                        }
                    }
                    #endregion
                }
            }
            catch (Exception exc)
            {
                ExceptionForm.ShowException(exc, this.Text);
            }
        }
        /// <summary>
        /// Экранирует значение для вставки в строковый литерал запроса
        /// </summary>
        /// <param name="value">Значение фильтра</param>
        string _EscapeSqlValue(object value)
        {
            // Convert.ToString turns null into an empty string, which is returned unchanged along
            // with any other empty value.
            string text = Convert.ToString(value);
            if (string.IsNullOrEmpty(text)) return text;
            // MySQL treats backslash as an escape character both in string literals and in LIKE
            // patterns (every value escaped here goes into a LIKE), so it is written four times
            // there. SQL Server literals take backslash as an ordinary character.
            if (_DataBaseType != DataBaseType.MSSQL)
            {
                // Example for MySQL: a\b becomes a\\\\b. The string literal reduces that to a\\,
                // and LIKE reduces it to one literal backslash.
                text = text.Replace("\\", "\\\\\\\\");
            }
            // Single quotes are doubled on every server type, so it's becomes it''s inside the
            // quoted literal.
            return text.Replace("'", "''");
        }
        /// <summary>
        /// Загружает данные в таблицу для параметра, Продвинутый
        /// </summary>
        /// <param name="sbCommands">Запрос в базу данных</param>
        void _FillDataGridAdvanceMode(StringBuilder sbCommands)
        {
            // Each case builds the full SELECT, ending in a WHERE that ties files to messages, so
            // the filters can follow with AND.
            string selectCommand = String.Empty;
            switch (_DataBaseType)
            {
                case DataBaseType.MSSQL:
                    // Gives one row per message, recipient and attachment. RECIPIENTS and both
                    // X400 joins are inner. Delivery and read reports are left-joined per
                    // recipient, and queue reports per recipient DIR through LIKE. FILELIST is
                    // cross-joined and tied to the message in WHERE, so messages without a
                    // FILELIST row do not appear. NOLOCK reads without waiting on shared locks.
                    selectCommand = "SELECT " +
                             "tableMessages.ID, " +
                             "tableMessages.MESSAGEIN, " +
                             "tableFileList.FILENAME, " +
                             "tableFileList.FSIZE, " +
                             "tableFileList.FTIME, " +
                             "tableX400Recp.FULLADDRESS as [X400_RECIPIENT], " +
                             "tableRecipients.DIR, " +
                             "tableQueuereports.REPORTDATE as [XT], " + //queuereports
                             "tableReportsDelivery.REPORT as [RCODE], " + //REPORTS DELIVERY
                             "tableReportsDelivery.REPORTDATE as [RTR], " +
                             "tableReportsRead.REPORT as [ERCODE], " +//REPORTS READ
                             "tableReportsRead.REPORTDATE as [RTP], " +
                             "tableMessages.ST, " +
                             "tableMessages.IT, " +
                             "tableX400Mes.FULLADDRESS as [X400_SENDER], " +
                             "tableMessages.FIRST_HOST, " +
                             "tableMessages.TH, " +
                             "tableMessages.PR, " +
                             "tableMessages.SIZEOFMESS, " +
                             "tableMessages.RECPNUMBER, " +
                             "tableMessages.FILENUMBER, " +
                             "tableMessages.FROM_HOST, " +
                             "tableMessages.MESS_TYPE, " +
                             "tableMessages.RT " +
                             "FROM MESSAGES tableMessages WITH (NOLOCK) " +
                             "INNER JOIN RECIPIENTS tableRecipients WITH (NOLOCK) ON tableRecipients.MESSAGEID = tableMessages.ID " +
                             "INNER JOIN X400 tableX400Mes WITH (NOLOCK) ON tableMessages.X400 = tableX400Mes.ID " +
                             "LEFT JOIN REPORTS tableReportsDelivery WITH (NOLOCK) ON tableReportsDelivery.MESSAGEID = tableMessages.ID AND tableReportsDelivery.REPORTTYPE = 1 AND tableRecipients.RECIPIENT=tableReportsDelivery.RECIPIENT " +
                             "LEFT JOIN REPORTS tableReportsRead WITH (NOLOCK) ON tableReportsRead.MESSAGEID = tableMessages.ID AND tableReportsRead.REPORTTYPE = 2 AND tableRecipients.RECIPIENT=tableReportsRead.RECIPIENT " +
                             "LEFT JOIN QUEUEREPORTS tableQueuereports WITH (NOLOCK) ON tableQueuereports.MESSAGEID = tableMessages.ID AND tableQueuereports.DIR LIKE tableRecipients.DIR " +
                             "INNER JOIN X400 tableX400Recp WITH (NOLOCK) ON tableRecipients.RECIPIENT=tableX400Recp.ID, " +
                             "FILELIST tableFileList WITH (NOLOCK) " +
                             "WHERE tableMessages.ID = tableFileList.MESSAGEID";
                    break;
                case DataBaseType.MySQL:
                    // Same query for MySQL, without table hints and with unbracketed aliases. The
                    // aliases XT, RCODE, RTR, ERCODE and RTP must match the names used by
                    // formatting, copy and CSV export.
                    selectCommand = "SELECT " +
                             "tableMessages.ID, " +
                             "tableMessages.MESSAGEIN, " +
                             "tableFileList.FILENAME, " +
                             "tableFileList.FSIZE, " +
                             "tableFileList.FTIME, " +
                             "tableX400Recp.FULLADDRESS as X400_RECIPIENT, " +
                             "tableRecipients.DIR, " +
                             "tableQueuereports.REPORTDATE as XT, " + //queuereports
                             "tableReportsDelivery.REPORT as RCODE, " + //REPORTS DELIVERY
                             "tableReportsDelivery.REPORTDATE as RTR, " +
                             "tableReportsRead.REPORT as ERCODE, " +//REPORTS READ
                             "tableReportsRead.REPORTDATE as RTP, " +
                             "tableMessages.ST, " +
                             "tableMessages.IT, " +
                             "tableX400Mes.FULLADDRESS as X400_SENDER, " +
                             "tableMessages.FIRST_HOST, " +
                             "tableMessages.TH, " +
                             "tableMessages.PR, " +
                             "tableMessages.SIZEOFMESS, " +
                             "tableMessages.RECPNUMBER, " +
                             "tableMessages.FILENUMBER, " +
                             "tableMessages.FROM_HOST, " +
                             "tableMessages.MESS_TYPE, " +
                             "tableMessages.RT " +
                             "FROM MESSAGES tableMessages " +
                             "INNER JOIN RECIPIENTS tableRecipients ON tableRecipients.MESSAGEID = tableMessages.ID " +
                             "INNER JOIN X400 tableX400Mes ON tableMessages.X400 = tableX400Mes.ID " +
                             "LEFT JOIN REPORTS tableReportsDelivery ON tableReportsDelivery.MESSAGEID = tableMessages.ID AND tableReportsDelivery.REPORTTYPE = 1 AND tableRecipients.RECIPIENT=tableReportsDelivery.RECIPIENT " +
                             "LEFT JOIN REPORTS tableReportsRead ON tableReportsRead.MESSAGEID = tableMessages.ID AND tableReportsRead.REPORTTYPE = 2 AND tableRecipients.RECIPIENT=tableReportsRead.RECIPIENT " +
                             "LEFT JOIN QUEUEREPORTS tableQueuereports ON tableQueuereports.MESSAGEID = tableMessages.ID AND tableQueuereports.DIR LIKE tableRecipients.DIR " +
                             "INNER JOIN X400 tableX400Recp ON tableRecipients.RECIPIENT=tableX400Recp.ID, " +
                             "FILELIST tableFileList " +
                             "WHERE tableMessages.ID = tableFileList.MESSAGEID";
                    break;
            }

            // Filter conditions extend the existing WHERE with AND. This is why they must be
            // complete predicates on the aliases above.
            if (sbCommands.Length > 0) selectCommand += String.Format(" AND {0}", sbCommands.ToString());

            // Grouping by every selected column merges identical joined rows, for example two
            // queue reports for one direction that carry the same date.
            selectCommand += String.Format(" GROUP BY tableMessages.ID, " +
                         "tableMessages.MESSAGEIN, " +
                         "tableFileList.FILENAME, " +
                         "tableFileList.FSIZE, " +
                         "tableFileList.FTIME, " +
                         "tableX400Recp.FULLADDRESS, " +
                         "tableRecipients.DIR, " +
                         "tableQueuereports.REPORTDATE, " + //queuereports
                         "tableReportsDelivery.REPORT, " + //REPORTS DELIVERY
                         "tableReportsDelivery.REPORTDATE, " +
                         "tableReportsRead.REPORT, " +//REPORTS READ
                         "tableReportsRead.REPORTDATE, " +
                         "tableMessages.ST, " +
                         "tableMessages.IT, " +
                         "tableX400Mes.FULLADDRESS, " +
                         "tableMessages.FIRST_HOST, " +
                         "tableMessages.TH, " +
                         "tableMessages.PR, " +
                         "tableMessages.SIZEOFMESS, " +
                         "tableMessages.RECPNUMBER, " +
                         "tableMessages.FILENUMBER, " +
                         "tableMessages.FROM_HOST, " +
                         "tableMessages.MESS_TYPE, " +
                         "tableMessages.RT");

            // MySQL's locking-read clause must come last, after GROUP BY.
            if (_DataBaseType == DataBaseType.MySQL)
            {
                selectCommand += " LOCK IN SHARE MODE";
            }
            var adapter = DataBaseFactory.GetDataAdapter(_DataBaseType, _ConnectionString, selectCommand);
            // The timeout is five minutes, since the joined query can be slow on large databases.
            adapter.SelectCommand.CommandTimeout = 300;


            var table = new DataTable();
            // With an invariant locale, string comparison and sorting inside the table do not
            // follow the user's culture.
            table.Locale = CultureInfo.InvariantCulture;
            adapter.Fill(table);
            _DataGridView.DataSource = table;
        }
        /// <summary>
        /// Загружает данные в таблицу для параметра, Обычный
        /// </summary>
        /// <param name="sbCommands">Запрос в базу данных</param>
        void _FillDataGridNormalMode(StringBuilder sbCommands)
        {
            string selectCommand = String.Empty;
            // With no conditions, the trailing AND is left out and every message is returned.
            if (sbCommands.Length > 0)
            {
                switch (_DataBaseType)
                {
                    case DataBaseType.MSSQL:
                        // One row per message, paired with its sender's X400 row. The file,
                        // recipient and report columns are absent, so their formatters and headers
                        // are not used in this mode.
                        selectCommand = String.Format("SELECT MESSAGES.ID, MESSAGES.MESSAGEIN, MESSAGES.IT, MESSAGES.ST, " +
                        "X400.FULLADDRESS, MESSAGES.FIRST_HOST, MESSAGES.PR, MESSAGES.TH, MESSAGES.SIZEOFMESS, " +
                        "MESSAGES.RECPNUMBER, MESSAGES.FILENUMBER, MESSAGES.FROM_HOST, MESSAGES.MESS_TYPE, MESSAGES.RT FROM MESSAGES,X400 WITH (NOLOCK) WHERE X400.ID=MESSAGES.X400 AND {0}", sbCommands.ToString());
                        break;
                    case DataBaseType.MySQL:
                        // For MySQL the locking clause is appended after the conditions, separated
                        // by the trailing space in the format string.
                        selectCommand = String.Format("SELECT MESSAGES.ID, MESSAGES.MESSAGEIN, MESSAGES.IT, MESSAGES.ST, " +
                            "X400.FULLADDRESS, MESSAGES.FIRST_HOST, MESSAGES.PR, MESSAGES.TH, MESSAGES.SIZEOFMESS, " +
                            "MESSAGES.RECPNUMBER, MESSAGES.FILENUMBER, MESSAGES.FROM_HOST, MESSAGES.MESS_TYPE, MESSAGES.RT FROM MESSAGES,X400 WHERE X400.ID=MESSAGES.X400 AND {0} ", sbCommands.ToString()) + "LOCK IN SHARE MODE";
                        break;
                }
            }
            else
            {
                switch (_DataBaseType)
                {
                    case DataBaseType.MSSQL:
                        // The unfiltered form of the same query.
                        selectCommand = ("SELECT MESSAGES.ID, MESSAGES.MESSAGEIN, MESSAGES.IT, MESSAGES.ST, "
                                    + ("X400.FULLADDRESS, MESSAGES.FIRST_HOST, MESSAGES.PR, MESSAGES.TH, MESSAGES.SIZEOFMESS, "
                                    + ("MESSAGES.RECPNUMBER, MESSAGES.FILENUMBER, MESSAGES.FROM_HOST, MESSAGES.MESS_TYPE, MESSAGES.RT FROM MESSAGES,X400 WITH (NOLOCK) WHERE X400.ID=MESSAGES.X400")));
                        break;
                    case DataBaseType.MySQL:
                        selectCommand = ("SELECT MESSAGES.ID, MESSAGES.MESSAGEIN, MESSAGES.IT, MESSAGES.ST, "
                                    + ("X400.FULLADDRESS, MESSAGES.FIRST_HOST, MESSAGES.PR, MESSAGES.TH, MESSAGES.SIZEOFMESS, "
                                    + ("MESSAGES.RECPNUMBER, MESSAGES.FILENUMBER, MESSAGES.FROM_HOST, MESSAGES.MESS_TYPE, MESSAGES.RT FROM MESSAGES,X400 WHERE X400.ID=MESSAGES.X400 LOCK IN SHARE MODE")));
                        break;
                }
            }

            // Same loading steps as the advanced filler: five-minute timeout and an
            // invariant-locale table.
            var adapter = DataBaseFactory.GetDataAdapter(_DataBaseType, _ConnectionString, selectCommand);
            adapter.SelectCommand.CommandTimeout = 300;


            var table = new DataTable();
            table.Locale = CultureInfo.InvariantCulture;
            adapter.Fill(table);
            _DataGridView.DataSource = table;
        }
        /// <summary>
        /// Устанавливает в облать задачающие столцы из файла confingColumn
        /// </summary>
        void _SetInDataGridViewConfigValue()
        {
            try
            {
                // Layout files sit next to the executable, one per mode, because the two modes
                // have different column sets. _ShowConfigForm writes to the same two paths.
                string exeFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                string tableMessages = String.Empty;
                if (_AdvancedMode)
                {
                    tableMessages = Path.Combine(exeFolder, "TblMsgAdv.xml");
                }
                else
                {
                    tableMessages = Path.Combine(exeFolder, "TblMsg.xml");
                }

                Columns serializableTable = null;
                // A missing or unreadable file leaves serializableTable null and the grid keeps
                // its default layout. Errors while reading are swallowed; errors while applying
                // the layout go to ExceptionForm.
                try
                {
                    if (File.Exists(tableMessages))
                    {
                        using (FileStream fs = File.OpenRead(tableMessages))
                        {
                            XmlReaderSettings readerSettings = new XmlReaderSettings();
                            // With DTDs prohibited and no resolver, the reader does not process
                            // DTDs and does not load external resources while deserializing.
                            readerSettings.DtdProcessing = DtdProcessing.Prohibit;
                            readerSettings.XmlResolver = null;
                            using (XmlReader reader = XmlReader.Create(fs, readerSettings))
                            {
                                XmlSerializer xmlSer = new XmlSerializer(typeof(Columns));
                                serializableTable = xmlSer.Deserialize(reader) as Columns;
                            }
                        }
                    }
                }
                catch { }

                // An empty field list is treated like no file.
                if ((serializableTable != null) && (serializableTable.Fields != null) && (serializableTable.Fields.Count != 0))
                {
                    foreach (Columns.Field field in serializableTable.Fields)
                    {
                        // Entries whose column name is not in the current result are skipped.
                        // Matching columns get their saved header, display position, width and
                        // visibility.
                        if (_DataGridView.Columns[field.UniqNameField] != null)
                        {
                            _DataGridView.Columns[field.UniqNameField].HeaderText = field.Name;
                            _DataGridView.Columns[field.UniqNameField].DisplayIndex = field.ColumnIndex;
                            _DataGridView.Columns[field.UniqNameField].Width = field.Width;
                            _DataGridView.Columns[field.UniqNameField].Visible = field.Visible;
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                ExceptionForm.ShowException(exc, this.Text);
            }
        }
        /// <summary>
        /// Перед тем как ячейка будет отображень, можно комбинировать данные в таблице и в ячейке
        /// </summary>
        void _DataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {

            // Dispatch is by column name, so each converter runs for its columns in either mode.
            // Only the displayed text changes; the bound values stay raw for copy, export and
            // statistics.
            if (_DataGridView.Columns[e.ColumnIndex].Name == "IT")
            {
                _ShortFormDateFormat(e);
            }
            if (_DataGridView.Columns[e.ColumnIndex].Name == "ST")
            {
                _ShortFormDateFormat(e);
            }
            if (_DataGridView.Columns[e.ColumnIndex].Name == "RTR")
            {
                _ShortFormDateFormat(e);
            }
            if (_DataGridView.Columns[e.ColumnIndex].Name == "RTP")
            {
                _ShortFormDateFormat(e);
            }
            if (_DataGridView.Columns[e.ColumnIndex].Name == "FTIME")
            {
                _ShortFormDateFormat(e);
            }
            if (_DataGridView.Columns[e.ColumnIndex].Name == "XT")
            {
                _ShortFormDateFormat(e);
            }
            #region экспериментальная версия
            // Priority, size and report code columns get display text. Copy and CSV export repeat
            // only the date and priority mapping themselves, and they do not call these
            // converters.
            if (_DataGridView.Columns[e.ColumnIndex].Name == "PR")
            {
                _ConvertPriorityInText(e);
            }
            if (_DataGridView.Columns[e.ColumnIndex].Name == "SIZEOFMESS")
            {
                _ConvertSizeInText(e);
            }
            if (_DataGridView.Columns[e.ColumnIndex].Name == "FSIZE")
            {
                _ConvertSizeInText(e);
            }
            if (_DataGridView.Columns[e.ColumnIndex].Name == "RCODE")
            {
                _ConvertDeliveryInText(e);
            }
            if (_DataGridView.Columns[e.ColumnIndex].Name == "ERCODE")
            {
                _ConvertReadInText(e);
            }

            #endregion
        }
        /// <summary>
        /// Конвертирует значение столбца ERCODE в текст
        /// </summary>
        /// <param name="formatting">Контекст форматрирования</param>
        void _ConvertReadInText(DataGridViewCellFormattingEventArgs formatting)
        {
            // A database NULL arrives as DBNull rather than null, so it passes this check and the
            // byte cast below fails. The catch then leaves the raw value on display.
            if (formatting.Value != null)
            {
                try
                {
                    // Unboxing needs the value to be exactly a byte. Code 0 shows as read, and any
                    // other code as not read.
                    if ((byte)formatting.Value == 0)
                    {
                        formatting.Value = Resource.ItIsReadText;
                    }
                    else
                    {
                        formatting.Value = Resource.ItIsNotReadText;
                    }
                    formatting.FormattingApplied = true;
                }
                catch
                {
                    formatting.FormattingApplied = false;
                }
            }
        }
        /// <summary>
        /// Конвертирует значение столбца RCODE в текст
        /// </summary>
        void _ConvertDeliveryInText(DataGridViewCellFormattingEventArgs formatting)
        {
            if (formatting.Value != null)
            {
                try
                {
                    // Code 0 shows the delivered text. Any other code is appended in brackets, so
                    // code 5 shows as the not-delivered text followed by " (5)".
                    byte value = (byte)formatting.Value;
                    if (value == 0)
                    {
                        formatting.Value = Resource.ItIsDeliveredText;
                    }
                    else
                    {
                        formatting.Value = string.Format("{0} ({1})", Resource.ItIsNotDeliveredText, value.ToString());
                    }
                    formatting.FormattingApplied = true;
                }
                catch
                {
                    formatting.FormattingApplied = false;
                }
            }
        }
        /// <summary>
        /// Конвертирует равзмер из байтов в килобайты, мегабатйты, гигабайты
        /// </summary>
        void _ConvertSizeInText(DataGridViewCellFormattingEventArgs formatting)
        {
            if (formatting.Value != null)
            {
                try
                {
                    // Needs a boxed int. A long or decimal value makes the cast throw, and the raw
                    // number stays visible.
                    int size = (int)formatting.Value;
                    formatting.Value = InformationSizeFormatter.ToString(size);
                    formatting.FormattingApplied = true;
                }
                catch
                {
                    formatting.FormattingApplied = false;
                }
            }
        }
        /// <summary>
        /// Конветирует приоритет из буква в текст
        /// </summary>
        void _ConvertPriorityInText(DataGridViewCellFormattingEventArgs formatting)
        {
            if (formatting.Value != null)
            {
                try
                {
                    string priority = formatting.Value.ToString();
                    // The single letters L, N, H and A map to the four priority texts. Any other
                    // value leaves FormattingApplied unset and is shown as stored.
                    switch (priority)
                    {
                        case "L":
                            formatting.Value = Resource.PriorityLowText;
                            formatting.FormattingApplied = true;
                            break;
                        case "N":
                            formatting.Value = Resource.PriorityNormalText;
                            formatting.FormattingApplied = true;
                            break;
                        case "H":
                            formatting.Value = Resource.PriorityHighText;
                            formatting.FormattingApplied = true;
                            break;
                        case "A":
                            formatting.Value = Resource.PriorityAbsoluteText;
                            formatting.FormattingApplied = true;
                            break;
                    }
                }
                catch
                {
                    formatting.FormattingApplied = false;
                }
            }
        }
        /// <summary>
        /// Короткий формат даты yyyy/MM/dd HH:mm:ss
        /// </summary>
        /// <param name="formatting"></param>
        void _ShortFormDateFormat(DataGridViewCellFormattingEventArgs formatting)
        {
            if (formatting.Value != null)
            {
                try
                {
                    // Stored times are 14-character yyyyMMddHHmmss text, shown as yyyy/MM/dd
                    // HH:mm:ss. Text that does not parse, including DBNull's empty text, is shown
                    // unchanged.
                    DateTime date = DateTime.ParseExact(formatting.Value.ToString(), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                    formatting.Value = date.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
                    formatting.FormattingApplied = true;
                }
                catch
                {
                    formatting.FormattingApplied = false;
                }
            }
        }
        /// <summary>
        /// Задает заголовок формы
        /// </summary>
        void _SetFormCaption()
        {
            // The caption uses the catalog of the current connection, which after an archive
            // switch differs from _WorkingDatabaseName.
            this.Text = String.Format(Resource.DatabaseForSamplingFormText, ManageConnectionString.GetInitialCatalog(this._ConnectionString));
        }
        /// <summary>
        /// Таблица была нажата
        /// </summary>
        void _DataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Row and column both -1 is the top-left header cell, which opens the column layout
            // dialog. On OK the saved layout is applied at once.
            if ((e.RowIndex == -1) && (e.ColumnIndex == -1))
            {
                bool ret = this._ShowConfigForm();
                if (!ret)
                {
                    this._SetInDataGridViewConfigValue();
                }
                return;
            }
            // Any other click puts the current cell into edit mode so its text can be selected.
            // EditingControlShowing makes that editor read-only.
            if (_DataGridView.CurrentCell != null)
            {
                _DataGridView.BeginEdit(true);
            }
        }
        /// <summary>
        /// Неактивирует текстовые поля
        /// </summary>
        void _DataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The editor becomes read-only, so editing only allows selecting text. It also gets
            // this form's context menu in place of the text box's own menu.
            if (e.Control is TextBox)
            {
                ((TextBox)e.Control).ReadOnly = true;
            }
            e.Control.ContextMenuStrip = _ContextMenuStrip;
        }
        /// <summary>
        /// Отображает подроблное описание
        /// </summary>
        void _DataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Double-clicks on the header row (index -1) are ignored. The detail form matches the
            // mode, because the row carries that mode's columns.
            if (e.RowIndex < 0) return;

            if (_AdvancedMode)
            {
                using (AdvancedDetailedForm df = new AdvancedDetailedForm(this._DataGridView.Rows[e.RowIndex], this._ConnectionString, this._DataBaseType))
                {
                    df.ShowDialog();
                }
            }
            else
            {
                using (DetailedForm df = new DetailedForm(this._DataGridView.Rows[e.RowIndex], this._ConnectionString, this._DataBaseType))
                {
                    df.ShowDialog();
                }
            }
        }
        void _DataGridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // A right-click on any column header opens the same layout dialog as the corner cell.
            if (e.Button == MouseButtons.Right)
            {
                bool ret = this._ShowConfigForm();
                if (!ret)
                {
                    this._SetInDataGridViewConfigValue();
                }
                return;
            }
        }
        /// <summary>
        /// Отобразать форму настройки
        /// </summary>
        /// <returns>Возвращает правда, если отмена</returns>
        bool _ShowConfigForm()
        {

            // The dialog works on a snapshot of the grid's current header text, order, visibility
            // and width.
            Columns TableColumns = new Columns();
            List<Columns.Field> listField = new List<Columns.Field>();
            // Starts at column 1, leaving out column 0, which both queries fill with the hidden
            // message ID.
            for (int index = 1; index < this._DataGridView.Columns.Count; index++)
            {
                Columns.Field field = new Columns.Field();
                field.UniqNameField = this._DataGridView.Columns[index].Name;
                field.ColumnIndex = this._DataGridView.Columns[index].DisplayIndex;
                field.Name = this._DataGridView.Columns[index].HeaderText;
                field.Visible = this._DataGridView.Columns[index].Visible;
                field.Width = this._DataGridView.Columns[index].Width;

                listField.Add(field);
            }
            // Ordered by the default comparison of Columns.Field before being handed to the
            // dialog.
            listField.Sort();
            TableColumns.Fields = listField;

            using (ConfigColumnsForm tcForm = new ConfigColumnsForm(TableColumns))
            {
                // Cancel returns true and writes nothing, so callers skip reapplying the layout.
                if (tcForm.ShowDialog() == DialogResult.Cancel)
                {
                    return true;
                }

                string exeFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

                string tableMessages = String.Empty;
                if (_AdvancedMode)
                {
                    tableMessages = Path.Combine(exeFolder, "TblMsgAdv.xml");
                }
                else
                {
                    tableMessages = Path.Combine(exeFolder, "TblMsg.xml");
                }
                XmlSerializer serializer = new XmlSerializer(typeof(Columns));
                // The edited layout overwrites the current mode's XML file. Callers then apply it
                // through _SetInDataGridViewConfigValue.
                TextWriter textWriter = new StreamWriter(tableMessages);
                serializer.Serialize(textWriter, tcForm.TableColumns);
                textWriter.Close();
            }
            return false;
        }
        #endregion

        #region menu file

        #region menu file, sub menu Save in CSV
        void _SaveTextToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {

                string saveFilePath = string.Empty;
                using (SaveFileDialog saveFileDialog = new SaveFileDialog())
                {
                    saveFileDialog.Filter = "Excel Documents (*.csv)|*.csv";
                    saveFileDialog.Title = Resource.SpecifyFileNameText;
                    // Cancelling the file dialog ends the command before anything is written.
                    if (saveFileDialog.ShowDialog() == DialogResult.Cancel) return;
                    saveFilePath = saveFileDialog.FileName;
                }
                // The field separator is the first character of the current culture's list
                // separator, for example ',' under en-US.
                CsvConverters.cSep = Thread.CurrentThread.CurrentCulture.TextInfo.ListSeparator[0];
                ProgressExecutor pe = new ProgressExecutor();
                pe.ManualProgress = true;
                pe.Progress = 0;
                pe.Text = Resource.ExportToCcsvText;
                pe.ProgressString = Resource.ExportToCcsvText;
                pe.ShowStopButton = true;

                // The export runs through ProgressExecutor with manual progress. Its stop button
                // is polled between rows.
                pe.ExecuteWithProgressForm(null, null, new MethodInvoker(
                    delegate
                    {

                        // Each row adds 100 / rowCount percent: 400 rows give 0.25 each. The sum
                        // is truncated to int and capped at 100.
                        double progressPerRow = 100 / (double)_DataGridView.Rows.Count;
                        double progress = 0;

                        // The file is written with Encoding.Default and replaces any file of that
                        // name.
                        using (System.IO.StreamWriter sw = new System.IO.StreamWriter(saveFilePath, false, System.Text.Encoding.Default))
                        {


                            // Запись заголовка
                            //создаем сортированный список полей
                            SortedDictionary<int, int> sortColumns = new SortedDictionary<int, int>();
                            // Only visible columns are exported, keyed by DisplayIndex so the file
                            // follows the on-screen order. Each value is the column's real index,
                            // which is used to read the cells.
                            for (int i = 0; i < _DataGridView.Columns.Count; i++)
                            {
                                if (_DataGridView.Columns[i].Visible == false)
                                {
                                    continue;
                                }

                                sortColumns[_DataGridView.Columns[i].DisplayIndex] = _DataGridView.Columns[i].Index;
                            }

                            ArrayList names = new ArrayList();
                            foreach (KeyValuePair<int, int> keyValue in sortColumns)
                            {
                                names.Add(_DataGridView.Columns[keyValue.Value].HeaderText);
                            }


                            // The header row uses the displayed header texts, including any
                            // renamed in the layout dialog.
                            sw.WriteLine(CsvConverters.CsvCombine(names));

                            // Запись данных
                            for (int rowIndex = 0; rowIndex < _DataGridView.Rows.Count; rowIndex++)
                            {
                                // A stop keeps the rows written so far. The file is still closed
                                // and then opened below.
                                if (pe.StopProgress == true) break;
                                pe.ProgressString = String.Format("{0} {1}/{2}", Resource.ExportToCcsvText, rowIndex, _DataGridView.Rows.Count);

                                names.Clear();
                                foreach (KeyValuePair<int, int> keyValue in sortColumns)
                                {
                                    // Time columns are written as dd.MM.yyyy HH:mm:ss, a different
                                    // order from the grid's yyyy/MM/dd. Text that does not parse
                                    // is written as stored, and empty text stays empty.
                                    if (_DataGridView.Columns[keyValue.Value].Name == "IT")
                                    {
                                        string inTime = _DataGridView.Rows[rowIndex].Cells[keyValue.Value].Value.ToString();
                                        string shortInTime = string.Empty;
                                        if (!string.IsNullOrEmpty(inTime))
                                        {
                                            try
                                            {
                                                DateTime date = DateTime.ParseExact(inTime, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                                                shortInTime = date.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                                            }
                                            catch
                                            {
                                                shortInTime = inTime;
                                            }
                                        }
                                        names.Add(shortInTime);
                                    }
                                    else if (_DataGridView.Columns[keyValue.Value].Name == "ST")
                                    {
                                        string inTime = _DataGridView.Rows[rowIndex].Cells[keyValue.Value].Value.ToString();
                                        string shortInTime = string.Empty;
                                        if (!string.IsNullOrEmpty(inTime))
                                        {
                                            try
                                            {
                                                DateTime date = DateTime.ParseExact(_DataGridView.Rows[rowIndex].Cells[keyValue.Value].Value.ToString(), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                                                shortInTime = date.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                                            }
                                            catch
                                            {
                                                shortInTime = inTime;
                                            }
                                        }
                                        names.Add(shortInTime);
                                    }
                                    else if (_DataGridView.Columns[keyValue.Value].Name == "RTR")
                                    {
                                        string inTime = _DataGridView.Rows[rowIndex].Cells[keyValue.Value].Value.ToString();
                                        string shortInTime = string.Empty;
                                        if (!string.IsNullOrEmpty(inTime))
                                        {
                                            try
                                            {
                                                DateTime date = DateTime.ParseExact(inTime, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                                                shortInTime = date.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                                            }
                                            catch
                                            {
                                                shortInTime = inTime;
                                            }
                                        }
                                        names.Add(shortInTime);
                                    }
                                    else if (_DataGridView.Columns[keyValue.Value].Name == "RTP")
                                    {
                                        string inTime = _DataGridView.Rows[rowIndex].Cells[keyValue.Value].Value.ToString();
                                        string shortInTime = string.Empty;
                                        if (!string.IsNullOrEmpty(inTime))
                                        {
                                            try
                                            {
                                                DateTime date = DateTime.ParseExact(inTime, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                                                shortInTime = date.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                                            }
                                            catch
                                            {
                                                shortInTime = inTime;
                                            }
                                        }
                                        names.Add(shortInTime);
                                    }
                                    else if (_DataGridView.Columns[keyValue.Value].Name == "FTIME")
                                    {
                                        string inTime = _DataGridView.Rows[rowIndex].Cells[keyValue.Value].Value.ToString();
                                        string shortInTime = string.Empty;
                                        if (!string.IsNullOrEmpty(inTime))
                                        {
                                            try
                                            {
                                                DateTime date = DateTime.ParseExact(inTime, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                                                shortInTime = date.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                                            }
                                            catch
                                            {
                                                shortInTime = inTime;
                                            }
                                        }
                                        names.Add(shortInTime);
                                    }
                                    else if (_DataGridView.Columns[keyValue.Value].Name == "XT")
                                    {
                                        string inTime = _DataGridView.Rows[rowIndex].Cells[keyValue.Value].Value.ToString();
                                        string shortInTime = string.Empty;
                                        if (!string.IsNullOrEmpty(inTime))
                                        {
                                            try
                                            {
                                                DateTime date = DateTime.ParseExact(inTime, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                                                shortInTime = date.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                                            }
                                            catch
                                            {
                                                shortInTime = inTime;
                                            }
                                        }
                                        names.Add(shortInTime);
                                    }
                                    else if (_DataGridView.Columns[keyValue.Value].Name == "PR")
                                    {
                                        // Priority letters become their texts. Any other value
                                        // produces an empty field, because priorityText keeps its
                                        // initial empty string.
                                        string priority = _DataGridView.Rows[rowIndex].Cells[keyValue.Value].Value.ToString();
                                        string priorityText = string.Empty;
                                        switch (priority)
                                        {
                                            case "L":
                                                priorityText = Resource.PriorityLowText;
                                                break;
                                            case "N":
                                                priorityText = Resource.PriorityNormalText;
                                                break;
                                            case "H":
                                                priorityText = Resource.PriorityHighText;
                                                break;
                                            case "A":
                                                priorityText = Resource.PriorityAbsoluteText;
                                                break;
                                        }
                                        names.Add(priorityText);
                                    }
                                    else
                                    {
                                        // Other cells are written as raw values, so sizes and
                                        // report codes appear as plain numbers, not as the grid's
                                        // formatted text.
                                        names.Add(_DataGridView.Rows[rowIndex].Cells[keyValue.Value].Value.ToString());
                                    }
                                }
                                progress += progressPerRow;
                                // Progress moves only for rows actually written.
                                pe.Progress = (int)Math.Min(progress, 100);
                                sw.WriteLine(CsvConverters.CsvCombine(names));
                            }

                            sw.Flush();
                            sw.Close();
                        }
                    }));
                // Opens the finished file with the program the system associates with its
                // extension.
                System.Diagnostics.Process.Start(saveFilePath);
            }
            catch (Exception exc)
            {
                ExceptionForm.ShowException(exc, this.Text);
            }
        }
        #endregion

        #region menu file, sub menu Statistics
        void _StatisticsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Statistics need a loaded, non-empty result.
            if ((this._DataGridView.Rows == null) || (this._DataGridView.Rows.Count == 0)) return;

            try
            {
                int allFile = 0;
                int maxFileCount = 0;
                long allSize = 0;
                int maxRecipientCount = 0;
                int allRecipient = 0;
                int maxMessageSize = 0;
                int totalMessage = 0;
                Dictionary<string, object> listMessage = new Dictionary<string, object>();

                for (int rowIndex = 0; rowIndex < this._DataGridView.Rows.Count; rowIndex++)
                {
                    string messageIn = string.Empty;
                    int countFile = 0;
                    int countRecipient = 0;
                    int messageSize = 0;

                    // Cells are found by column name on every row. The casts expect MESSAGEIN as
                    // string and the three counts as int; any other stored type throws and is
                    // shown through ExceptionForm.
                    for (int columnIndex = 0; columnIndex < this._DataGridView.Columns.Count; columnIndex++)
                    {
                        if (this._DataGridView.Columns[columnIndex].Name == "MESSAGEIN")
                        {
                            messageIn = (string)_DataGridView.Rows[rowIndex].Cells[columnIndex].Value;
                        }

                        if (this._DataGridView.Columns[columnIndex].Name == "FILENUMBER")
                        {
                            countFile = (int)_DataGridView.Rows[rowIndex].Cells[columnIndex].Value;
                        }
                        else
                            if (this._DataGridView.Columns[columnIndex].Name == "RECPNUMBER")
                            {
                                countRecipient = (int)_DataGridView.Rows[rowIndex].Cells[columnIndex].Value;
                            }
                            else
                                if (this._DataGridView.Columns[columnIndex].Name == "SIZEOFMESS")
                                {
                                    messageSize = (int)_DataGridView.Rows[rowIndex].Cells[columnIndex].Value;
                                }
                    }
                    // In advanced mode one message spans several rows, so only the first row of
                    // each MESSAGEIN is counted. A message spread over 6 rows adds its file count,
                    // recipient count and size once.
                    if (_AdvancedMode)
                    {
                        object value;
                        if (listMessage.TryGetValue(messageIn, out value))
                        {
                            continue;
                        }
                        listMessage[messageIn] = null;
                    }
                    // Totals and maxima cover only counted messages. The size total is a long
                    // because a sum of int sizes can pass the int range.
                    totalMessage += 1;
                    allFile += countFile;
                    if (maxFileCount < countFile)
                    {
                        maxFileCount = countFile;
                    }

                    allRecipient += countRecipient;

                    if (maxRecipientCount < countRecipient)
                    {
                        maxRecipientCount = countRecipient;
                    }

                    allSize += messageSize;
                    if (maxMessageSize < messageSize)
                    {
                        maxMessageSize = messageSize;
                    }
                }

                // The seven figures are handed to StatisticsForm, which is shown modally.
                using (StatisticsForm statForm = new StatisticsForm(allFile, maxFileCount, allRecipient, maxRecipientCount, allSize, maxMessageSize, totalMessage))
                {
                    statForm.ShowDialog();
                }
            }
            catch (Exception exc)
            {
                ExceptionForm.ShowException(exc, this.Text);
            }
        }
        #endregion

        #endregion

        #region menu settings
        /// <summary>
        /// Выбор рабочей базы
        /// </summary>
        void _SelectionOfWorkingBaseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The wizard starts from the current connection string.
            using (GarneNoWizard garneNoWizard = new GarneNoWizard(this._ConnectionString))
            {
                if (garneNoWizard.ShowDialog() == DialogResult.Cancel)
                {
                    return;
                }
                // The new connection is stored both in the field and in the saved settings. Its
                // catalog becomes the working database, which also ends any archive switch.
                Properties.Settings.Default.ConnectionString = this._ConnectionString = garneNoWizard.ConnectionString;
                this._WorkingDatabaseName = ManageConnectionString.GetInitialCatalog(this._ConnectionString);

                Properties.Settings.Default.Save();
            }
            // The caption is refreshed and the filter reopened, which clears the grid before the
            // next query.
            this._SetFormCaption();
            this._ShowFilterForm();
        }
        /// <summary>
        /// Отобразить фильтрующую карту
        /// </summary>
        void _ShowFilterForm()
        {
            // The grid and label are cleared first, so a cancelled filter leaves an empty view.
            // GC.Collect lets the previous result table be reclaimed before a new one is loaded.
            this._DataGridView.DataSource = null;
            this._InfoLabel.Text = string.Empty;
            GC.Collect();
            this._FilterForm.ConnectionString = this._ConnectionString;
            this._FilterForm.AllowArbitraryDates = this._AllowArbitraryDates;
            this._FilterForm.CurrentDataBaseType = this._DataBaseType;
            if (this._FilterForm.ShowDialog() == DialogResult.Cancel) return;
            this._FillDataGrid();
        }
        /// <summary>
        /// Выбор базы для для выборки архива
        /// </summary>
        void _SelectionOfBaseForASelectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The archive list is refreshed every time the dialog opens.
            this._SearchArchiveDatabases();
            using (SelectionDatabaseForm sbForm = new SelectionDatabaseForm(this._WorkingDatabaseName, this._ArchiveDatabases.ToArray()))
            {
                if (sbForm.ShowDialog() == DialogResult.Cancel) return;

                // Picking the database already in use changes nothing and keeps the current grid.
                if (ManageConnectionString.GetInitialCatalog(this._ConnectionString) == sbForm.SelectedDatabase) return;

                // Only the initial catalog is swapped; server and credentials stay the same.
                // _WorkingDatabaseName is left as it is, so the dialog keeps offering the working
                // database.
                this._ConnectionString = ManageConnectionString.SetInitialCatalog(this._ConnectionString, sbForm.SelectedDatabase);
                this._SetFormCaption();
                this._ShowFilterForm();
            }
        }
        /// <summary>
        /// Ищит базы даных фаст-мейл
        /// </summary>
        void _SearchArchiveDatabases()
        {
            // The list is replaced at the start, so after a failed lookup the dialog receives an
            // empty array.
            _ArchiveDatabases = new List<string>();

            SqlConnection cnn = new SqlConnection(this._ConnectionString);
            try
            {
                cnn.Open();
                SqlTransaction tr = cnn.BeginTransaction();

                // dbid values 1 to 4 are SQL Server's system databases, so only user databases are
                // listed.
                string select = "SELECT [name] FROM master.dbo.sysdatabases WHERE dbid > 4";


                List<string> dbs = new List<string>();
                using (SqlCommand cmd1 = cnn.CreateCommand())
                {
                    cmd1.CommandText = select;
                    cmd1.Transaction = tr;

                    using (SqlDataReader reader = cmd1.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Rows with a NULL name are skipped.
                            if (reader.IsDBNull(0) == true) continue;
                            dbs.Add(reader.GetString(0));
                        }
                    }
                }
                if ((dbs == null) || (dbs.Count == 0))
                {
                    return;
                }
                foreach (string dbName in dbs)
                {
                    _ArchiveDatabases.Add(dbName);
                }
            }
            catch (Exception exc)
            {
                ExceptionForm.ShowException(exc, this.Text);
                return;
            }
            finally
            {
                // The connection is closed on every path, including the early return and the error
                // path.
                cnn.Close();
            }
        }
        /// <summary>
        /// Определить папку для распаковки
        /// </summary>
        void DirectoryForExtractingToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _SetDefaultUnpackPath();
        }
        /// <summary>
        /// Определить папку для распаковки
        /// </summary>
        /// <returns>Возвращает правда, если операция отменена или папка не определена</returns> 
        bool _SetDefaultUnpackPath()
        {
            using (FolderBrowserDialog folderDialog = new FolderBrowserDialog())
            {
                // The current unpack folder, if any, is preselected and quoted in the dialog
                // description.
                string unpackPath = Properties.Settings.Default.UnpackPath;
                if (!string.IsNullOrEmpty(unpackPath))
                {
                    folderDialog.SelectedPath = unpackPath;
                    folderDialog.Description = String.Format(Resource.CatalogText, unpackPath);
                }
                if (folderDialog.ShowDialog() == DialogResult.Cancel)
                {
                    // true means cancelled. The unpack commands stop when they get it.
                    return true;
                }
                // The chosen folder is saved at once, so later commands stop asking for it.
                Properties.Settings.Default.UnpackPath = folderDialog.SelectedPath;
                Properties.Settings.Default.Save();
            }
            return false;
        }
        /// <summary>
        /// Поиск пути папок FossMail32 
        /// </summary>
        /// <param name="caption">Заголвок сообщения</param>
        /// <returns>Возвращает правда, если папки найдены</returns>
        bool _SearchFossMail32Folders(string caption)
        {

            // Checked on every unpack command, because folders that existed at startup may since
            // have disappeared. It stops at the first missing folder, and each message quotes the
            // install folder.
            if (!Directory.Exists(_BeFolderPath))
            {
                MessageBox.Show(string.Format(Resource.FolderBeNotExistText, _FossMailPath), caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            if (!Directory.Exists(_ArcFolderPath))
            {
                MessageBox.Show(string.Format(Resource.FolderArcNotExistText, _FossMailPath), caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            return true;
        }
        #endregion

        #region context menu

        #region context menu, sub menu open
        /// <summary>
        /// Открывает детализированное окно
        /// </summary>
        void _Open_Click(object sender, EventArgs e)
        {
            // Works on the row of the current cell, which CellMouseDown moves to the right-clicked
            // cell before the menu opens.
            if (_DataGridView.CurrentCell == null) return;
            if (this._AdvancedMode)
            {
                using (AdvancedDetailedForm df = new AdvancedDetailedForm(_DataGridView.Rows[_DataGridView.CurrentCell.RowIndex], this._ConnectionString, this._DataBaseType))
                {
                    df.ShowDialog();
                }
            }
            else
            {
                using (DetailedForm df = new DetailedForm(_DataGridView.Rows[_DataGridView.CurrentCell.RowIndex], this._ConnectionString, this._DataBaseType))
                {
                    df.ShowDialog();
                }
            }
        }
        #endregion

        #region context menu, sub menu copy
        /// <summary>
        /// Копирует выделенный контекст 
        /// </summary>
        void _Copy_Click(object sender, EventArgs e)
        {
            if (_DataGridView.CurrentCell == null) return;
            // Time columns are copied as dd.MM.yyyy HH:mm:ss, like the CSV export. Text that does
            // not parse is copied as stored.
            if (_DataGridView.Columns[_DataGridView.CurrentCell.ColumnIndex].Name == "IT")
            {

                string value = string.Empty;
                try
                {
                    DateTime date = DateTime.ParseExact(_DataGridView.CurrentCell.Value.ToString(), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                    value = date.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                }
                catch
                {
                    value = _DataGridView.CurrentCell.Value.ToString();
                }
                Clipboard.SetText(value);
            }
            else
                if (_DataGridView.Columns[_DataGridView.CurrentCell.ColumnIndex].Name == "ST")
                {

                    string value = string.Empty;
                    try
                    {
                        DateTime date = DateTime.ParseExact(_DataGridView.CurrentCell.Value.ToString(), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                        value = date.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                    }
                    catch
                    {
                        value = _DataGridView.CurrentCell.Value.ToString();
                    }
                    Clipboard.SetText(value);
                }
                else
                    if (_DataGridView.Columns[_DataGridView.CurrentCell.ColumnIndex].Name == "FTIME")
                    {

                        string value = string.Empty;
                        try
                        {
                            DateTime date = DateTime.ParseExact(_DataGridView.CurrentCell.Value.ToString(), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                            value = date.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                        }
                        catch
                        {
                            value = _DataGridView.CurrentCell.Value.ToString();
                        }
                        Clipboard.SetText(value);
                    }
                    else
                        if (_DataGridView.Columns[_DataGridView.CurrentCell.ColumnIndex].Name == "XT")
                        {

                            string value = string.Empty;
                            try
                            {
                                DateTime date = DateTime.ParseExact(_DataGridView.CurrentCell.Value.ToString(), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                                value = date.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                            }
                            catch
                            {
                                value = _DataGridView.CurrentCell.Value.ToString();
                            }
                            Clipboard.SetText(value);

                        }
                        else
                            if (_DataGridView.Columns[_DataGridView.CurrentCell.ColumnIndex].Name == "RTR")
                            {
                                string value = string.Empty;

                                try
                                {
                                    DateTime date = DateTime.ParseExact(_DataGridView.CurrentCell.Value.ToString(), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                                    value = date.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                                }
                                catch
                                {
                                    value = _DataGridView.CurrentCell.Value.ToString();
                                }
                                Clipboard.SetText(value);
                            }
                            else
                                if (_DataGridView.Columns[_DataGridView.CurrentCell.ColumnIndex].Name == "RTP")
                                {

                                    string value = string.Empty;
                                    try
                                    {
                                        DateTime date = DateTime.ParseExact(_DataGridView.CurrentCell.Value.ToString(), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                                        value = date.ToString("dd.MM.yyyy HH:mm:ss", CultureInfo.InvariantCulture);
                                    }
                                    catch
                                    {
                                        value = _DataGridView.CurrentCell.Value.ToString();
                                    }
                                    Clipboard.SetText(value);
                                }
                                else
                                    if (_DataGridView.Columns[_DataGridView.CurrentCell.ColumnIndex].Name == "PR")
                                    {
                                        // Priority letters are copied as their display texts.
                                        string priority = _DataGridView.CurrentCell.Value.ToString();
                                        string priorityText = string.Empty;
                                        switch (priority)
                                        {
                                            case "L":
                                                priorityText = Resource.PriorityLowText;
                                                break;
                                            case "N":
                                                priorityText = Resource.PriorityNormalText;
                                                break;
                                            case "H":
                                                priorityText = Resource.PriorityHighText;
                                                break;
                                            case "A":
                                                priorityText = Resource.PriorityAbsoluteText;
                                                break;
                                        }
                                        Clipboard.SetText(priorityText);
                                    }
                                    else
                                    {
                                        string value = _DataGridView.CurrentCell.Value.ToString();
                                        // Clipboard.SetText rejects an empty string, so an empty
                                        // cell clears the clipboard instead.
                                        if (!string.IsNullOrEmpty(value))
                                        {
                                            Clipboard.SetText(value);
                                        }
                                        else
                                        {
                                            Clipboard.Clear();
                                        }
                                    }
        }
        #endregion

        #region context menu, sub menu unpack FPK-text
        void _UnpackFPKText_Click(object sender, EventArgs e)
        {

            // Without an unpack folder the user is asked. No stops the command, and cancelling the
            // folder dialog stops it too.
            if (string.IsNullOrEmpty(Properties.Settings.Default.UnpackPath))
            {
                DialogResult res = MessageBox.Show(Resource.NotSetDirectoryUnpackingQuestion, Resource.UnpackFPKText, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (res == DialogResult.No)
                {
                    return;
                }
                else
                    if (_SetDefaultUnpackPath())
                    {
                        return;
                    }
            }
            // Both host.cfg folders must still exist.
            if (!_SearchFossMail32Folders(Resource.UnpackFPKText))
            {
                return;
            }
            if (this._DataGridView.CurrentCell == null)
            {
                return;
            }
            using (new SystemWaitCursor())
            {
                try
                {
                    int rowIndex = _DataGridView.CurrentCell.RowIndex;
                    // The MESSAGEIN value of the current row identifies the package. Files in the
                    // incoming folder and entries in the archives are matched by checking whether
                    // their names contain it.
                    DataGridViewCell dCellMessage = _DataGridView.Rows[rowIndex].Cells["MESSAGEIN"];
                    if (dCellMessage == null)
                    {
                        return;
                    }
                    string messageIn = (string)dCellMessage.Value;
                    
                    Dictionary<string, object> dbFPKs = new Dictionary<string, object>();
                    // The incoming folder is listed at top level only, and each full path is
                    // tested for the message ID. The first match is the one unpacked.
                    IEnumerable<string> fpks = Directory.EnumerateFiles(_BeFolderPath);
                    if (fpks != null)
                    {
                        foreach (string fpk in fpks)
                        {
                            dbFPKs[fpk] = null;
                        }
                    }

                    IEnumerable<KeyValuePair<string, object>> existFPK = dbFPKs.Where((fpk) => fpk.Key.Contains(messageIn));

                    //поиск фпк в архиве
                    if (existFPK == null || existFPK.Count() == 0)
                    {
                        // Archive fallback. Resetting the set of unreadable archives lets a miss
                        // tell "not found" apart from "not found, but some archives could not be
                        // read".
                        _LockArchives = new Dictionary<string, object>();

                        string path = _GetFPKPathInArchive(rowIndex, messageIn);
                        if(string.IsNullOrEmpty(path))
                        {
                            if (_LockArchives.Count == 0)
                            {
                                MessageBox.Show(Resource.CouldNotFindFPKText, Resource.UnpackFPKText, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return;
                            }

                            StringBuilder sb = new StringBuilder();
                            foreach (var arcLock in _LockArchives)
                            {
                                if (sb.Length > 0) sb.Append(", ");
                                sb.Append(Path.GetFileName(arcLock.Key));
                            }
                            MessageBox.Show(String.Format(Resource.CouldNotFindFPKAndLockedArcsText, sb.ToString()), Resource.UnpackFPKText, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }
                        else
                        {
                            // FPKUnpack receives the temporary copy, and its GUID folder is then
                            // deleted recursively.
                            FPK.FPKUnpack(path, messageIn, Properties.Settings.Default.UnpackPath);
                            Directory.Delete(Path.GetDirectoryName(path), true);
                        }
                    }
                    else
                    {
                        // A package found in the incoming folder is unpacked from where it is and
                        // is not removed.
                        FPK.FPKUnpack((existFPK.First()).Key, messageIn, Properties.Settings.Default.UnpackPath);
                    }

                    MessageBox.Show(Resource.UnpackingCompletedText, Resource.UnpackFPKText, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception exc)
                {
                    ExceptionForm.ShowException(exc, Resource.UnpackFPKText);
                }
            }
        }
        /// <summary>
        /// Returns the path of a temporary copy of the first archive entry whose name contains
        /// messageIn, or an empty string.
        /// </summary>
        string _GetFPKPathInArchive(int selectedIndex,string messageIn)
        {
            // The receipt time in IT decides which archives are searched.
            DataGridViewCell itCell = _DataGridView.Rows[selectedIndex].Cells["IT"];
            if (itCell == null)
            {
                return String.Empty;
            }
            string itText = itCell.Value.ToString();
            // Archives are chosen by receipt day. Characters 2 to 7 of the yyyyMMddHHmmss IT text
            // are yyMMdd, so the mask is yyMMdd*.zip*, which also matches names with text after
            // ".zip". The search is top level only.
            string archiveMask = itText.Substring(2, 6) + "*.zip*";
            string[] listChooseZipsInFolder = Directory.GetFiles(_ArcFolderPath, archiveMask);
            string result = string.Empty;
            if (listChooseZipsInFolder != null && listChooseZipsInFolder.Length != 0)
            {
                foreach (string pathArc in listChooseZipsInFolder)
                {
                    object value;
                    // Archives already found unreadable in this run are not tried again.
                    if (_LockArchives.TryGetValue(pathArc, out value))
                    {
                        continue;
                    }

                    try
                    {
                        using (ZipFile zip = new ZipFile(pathArc))
                        {
                            bool isExist = false;
                            // Existence is tested by substring on entry names, and the first
                            // matching entry is the one extracted.
                            IEnumerable<string> values = zip.EntryFileNames.Where((x) => x.Contains(messageIn));
                            if (values != null && values.Count() > 0)
                            {
                                isExist = true;
                            }

                            if (isExist)
                            {
                                // Each hit is extracted into its own new GUID-named folder under
                                // TEMP, under its own name wherever it lies in the archive. Two
                                // messages with the same entry name therefore never overwrite each
                                // other, and the caller deletes the folder once it has unpacked.
                                string pathTempDir = Path.Combine(Environment.GetEnvironmentVariable("TEMP"), Guid.NewGuid().ToString());
                                Directory.CreateDirectory(pathTempDir);
                                ZipEntry entry = zip[values.First()];
                                string entryPath = Path.Combine(pathTempDir, Path.GetFileName(entry.FileName));
                                using (FileStream stream = File.Create(entryPath))
                                    entry.Extract(stream);

                                result = entryPath;
                                break;
                            }
                        }
                    }
                    catch (Exception exc)
                    {
                        // An archive that throws while opening or extracting is recorded as
                        // unreadable, and the search moves on to the next one.
                        _LockArchives[pathArc] = null;
                    }
                }
            }
            // Stays empty when no archive held a matching entry.
            return result;
        }
 
        #endregion

        #region context menu, sub menu unpack a file FPK
        void _UnpackFilesFPKText_Click(object sender, EventArgs e)
        {
            // Same folder-setting prompt as the package command.
            if (string.IsNullOrEmpty(Properties.Settings.Default.UnpackPath))
            {
                DialogResult res = MessageBox.Show(Resource.NotSetDirectoryUnpackingQuestion, Resource.UnpackFilesFPKText, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (res == DialogResult.No)
                {
                    return;
                }
                else
                    if (_SetDefaultUnpackPath())
                    {
                        return;
                    }
            }
            if (!_SearchFossMail32Folders(Resource.UnpackFilesFPKText))
            {
                return;
            }
            if (this._DataGridView.CurrentCell == null)
            {
                return;
            }

            using (new SystemWaitCursor())
            {

                try
                {
                    // Looks up the package the same way as _UnpackFPKText_Click, then extracts the
                    // message's files rather than the whole package.
                    int rowIndex = _DataGridView.CurrentCell.RowIndex;
                    DataGridViewCell dCellMessage = _DataGridView.Rows[rowIndex].Cells["MESSAGEIN"];
                    if (dCellMessage == null)
                    {
                        return;
                    }
                    string messageIn = (string)dCellMessage.Value;
                    Dictionary<string, object> dbFPKs = new Dictionary<string, object>();
                    IEnumerable<string> fpks = Directory.EnumerateFiles(_BeFolderPath);
                    if (fpks != null)
                    {
                        foreach (string fpk in fpks)
                        {
                            dbFPKs[fpk] = null;
                        }
                    }

                    IEnumerable<KeyValuePair<string, object>> existFPK = dbFPKs.Where((fpk) => fpk.Key.Contains(messageIn));

                    //поиск фпк в архиве
                    if (existFPK == null || existFPK.Count() == 0)
                    {
                        // The set of unreadable archives is reset for this lookup.
                        _LockArchives = new Dictionary<string, object>();

                        string path = _GetFPKPathInArchive(rowIndex, messageIn);
                        if (string.IsNullOrEmpty(path))
                        {
                            if (_LockArchives.Count == 0)
                            {
                                MessageBox.Show(Resource.CouldNotFindFPKText, Resource.UnpackFPKText, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return;
                            }

                            StringBuilder sb = new StringBuilder();
                            foreach (var arcLock in _LockArchives)
                            {
                                if (sb.Length > 0) sb.Append(", ");
                                sb.Append(Path.GetFileName(arcLock.Key));
                            }
                            MessageBox.Show(String.Format(Resource.CouldNotFindFPKAndLockedArcsText, sb.ToString()), Resource.UnpackFPKText, MessageBoxButtons.OK, MessageBoxIcon.Information);
                            return;
                        }
                        else
                        {
                            // FileUnpack takes the unpack folder before the message ID, the
                            // reverse of FPKUnpack. The temporary folder is deleted afterwards.
                            FPK.FileUnpack(path, Properties.Settings.Default.UnpackPath, messageIn);
                            Directory.Delete(Path.GetDirectoryName(path), true);
                        }
                    }
                    else
                    {
                        // A package from the incoming folder is read where it is and kept.
                        FPK.FileUnpack((existFPK.First()).Key, Properties.Settings.Default.UnpackPath, messageIn);
                    }

                    MessageBox.Show(Resource.UnpackingCompletedText, Resource.UnpackFilesFPKText, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                catch (Exception exc)
                {
                    ExceptionForm.ShowException(exc, Resource.UnpackFilesFPKText);
                }
            }
        }
        #endregion

        #region context menu, sub menu unpack selection FPK-files
        void _UnpackSelectionFPKTExt_Click(object sender, EventArgs e)
        {
            // Applies to every row of the grid, so the user confirms first.
            DialogResult res = MessageBox.Show(Resource.UnpackEntireSelectionText, Resource.UnpackSelectionFPKTExt, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (res == DialogResult.No)
            {
                return;
            }

            if (string.IsNullOrEmpty(Properties.Settings.Default.UnpackPath))
            {
                res = MessageBox.Show(Resource.NotSetDirectoryUnpackingQuestion, Resource.UnpackSelectionFPKTExt, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (res == DialogResult.No)
                {
                    return;
                }
                else
                    if (_SetDefaultUnpackPath())
                    {
                        return;
                    }
            }
            if (!_SearchFossMail32Folders(Resource.UnpackSelectionFPKTExt))
            {
                return;
            }
            // An empty grid ends the command before the progress window opens.
            if ((this._DataGridView.Rows == null) || (this._DataGridView.Rows.Count == 0)) return;
            long messages = 0;
            try
            {
                ProgressExecutor pe = new ProgressExecutor();
                pe.ManualProgress = true;
                pe.Progress = 0;
                pe.Text = Resource.UnpackingSelectionFPKProgressText;
                pe.ProgressString = Resource.UnpackingSelectionFPKProgressText;
                pe.ShowStopButton = true;

                // The loop runs through ProgressExecutor, whose stop button is polled before each
                // row.
                pe.ExecuteWithProgressForm(null, null, new MethodInvoker(
                    delegate
                    {
                        double progressPerRow = 100 / (double)_DataGridView.Rows.Count;
                        // The incoming folder is listed once for the whole run. The set of
                        // unreadable archives is also reset once, so an archive found unreadable
                        // for one row is skipped for all later rows.
                        double progress = 0; Dictionary<string, object> dbFPKs = new Dictionary<string, object>();
                        IEnumerable<string> fpks = Directory.EnumerateFiles(_BeFolderPath);
                        if (fpks != null)
                        {
                            foreach (string fpk in fpks)
                            {
                                dbFPKs[fpk] = null;
                            }
                        }
                        _LockArchives = new Dictionary<string, object>();
                        for (int rowIndex = 0; rowIndex < _DataGridView.Rows.Count; rowIndex++)
                        {
                            if (pe.StopProgress == true) break;
                            pe.ProgressString = String.Format("{0} {1}/{2}", Resource.UnpackingSelectionFPKProgressText, rowIndex, _DataGridView.Rows.Count);

                            DataGridViewCell dCellMessage = _DataGridView.Rows[rowIndex].Cells["MESSAGEIN"];
                            if (dCellMessage == null)
                            {
                                return;
                            }
                            string messageIn = (string)dCellMessage.Value;
                          
                            // The same substring match as the single-row command, against the
                            // listing taken at the start.
                            IEnumerable<KeyValuePair<string, object>> existFPK = dbFPKs.Where((fpk) => fpk.Key.Contains(messageIn));

                            //поиск фпк в архиве
                            if (existFPK == null || existFPK.Count() == 0)
                            {
                                string path = _GetFPKPathInArchive(rowIndex, messageIn);
                                if(string.IsNullOrEmpty(path))
                                {
                                    // A row with no package found is skipped without advancing the
                                    // progress value.
                                    continue;
                                }
                                
                                FPK.FPKUnpack(path, messageIn, Properties.Settings.Default.UnpackPath);
                                Directory.Delete(Path.GetDirectoryName(path), true);
                                // Counts packages actually unpacked, from the archives or from the
                                // incoming folder.
                                messages++;
                            }
                            else
                            {
                                FPK.FPKUnpack((existFPK.First()).Key, messageIn, Properties.Settings.Default.UnpackPath);
                                messages++;
                            }

                            progress += progressPerRow;
                            pe.Progress = (int)Math.Min(progress, 100);
                        }
                    }));
                // If every row was unpacked, only the count is shown. Otherwise unreadable
                // archives are listed if there were any; if there were none, the count alone is
                // shown.
                if (messages == this._DataGridView.Rows.Count)
                {
                    MessageBox.Show(String.Format(Resource.UnpackFPKsText, messages.ToString()), Resource.UnpackSelectionFPKTExt, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                    if(_LockArchives.Count == 0)
                    {
                        MessageBox.Show(String.Format(Resource.UnpackFPKsText, messages.ToString()), Resource.UnpackSelectionFPKTExt, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        StringBuilder sb = new StringBuilder();
                        foreach (var arcLock in _LockArchives)
                        {
                            if (sb.Length > 0) sb.Append(", ");
                            sb.Append(Path.GetFileName(arcLock.Key));
                        }
                        MessageBox.Show(String.Format(Resource.UnpackFPKsAndLockedArcsText, messages.ToString(),sb.ToString()), Resource.UnpackSelectionFPKTExt, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
            }
            catch (Exception exc)
            {
                ExceptionForm.ShowException(exc, Resource.UnpackSelectionFPKTExt);
            }
        }
        #endregion

        #region context menu, sub menu unpack selection files
        void _UnpackSelectionFilesText_Click(object sender, EventArgs e)
        {
            DialogResult res = MessageBox.Show(Resource.UnpackEntireSelectionText, Resource.UnpackSelectionFilesText, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
            if (res == DialogResult.No)
            {
                return;
            }
            if (string.IsNullOrEmpty(Properties.Settings.Default.UnpackPath))
            {
                res = MessageBox.Show(Resource.NotSetDirectoryUnpackingQuestion, Resource.UnpackSelectionFilesText, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                if (res == DialogResult.No)
                {
                    return;
                }
                else
                    if (_SetDefaultUnpackPath())
                    {
                        return;
                    }
            }
            if (!_SearchFossMail32Folders(Resource.UnpackSelectionFilesText))
            {
                return;
            }
            if ((this._DataGridView.Rows == null) || (this._DataGridView.Rows.Count == 0)) return;
            // files totals the numbers returned by FileUnpack. notFoundFpk counts rows for which
            // no package was found.
            long files = 0;
            long notFoundFpk = 0;
            try
            {
                ProgressExecutor pe = new ProgressExecutor();
                pe.ManualProgress = true;
                pe.Progress = 0;
                pe.Text = Resource.UnpackingSelectionFilesProgressText;
                pe.ProgressString = Resource.UnpackingSelectionFilesProgressText;
                pe.ShowStopButton = true;

                pe.ExecuteWithProgressForm(null, null, new MethodInvoker(
                    delegate
                    {
                        double progressPerRow = 100 / (double)_DataGridView.Rows.Count;
                        double progress = 0;

                        Dictionary<string, object> dbFPKs = new Dictionary<string, object>();

                        IEnumerable<string> fpks = Directory.EnumerateFiles(_BeFolderPath);
                        if (fpks != null)
                        {
                            foreach (string fpk in fpks)
                            {
                                dbFPKs[fpk] = null;
                            }
                        }
                        // Unreadable archives are collected across the whole run, as in the
                        // package-wide command.
                        _LockArchives = new Dictionary<string, object>();
                        for (int rowIndex = 0; rowIndex < _DataGridView.Rows.Count; rowIndex++)
                        {
                            if (pe.StopProgress == true) break;
                            pe.ProgressString = String.Format("{0} {1}/{2}", Resource.UnpackingSelectionFilesProgressText, rowIndex, _DataGridView.Rows.Count);

                            DataGridViewCell dCellMessage = _DataGridView.Rows[rowIndex].Cells["MESSAGEIN"];
                            if (dCellMessage == null)
                            {
                                return;
                            }
                            string messageIn = (string)dCellMessage.Value;
                            IEnumerable<KeyValuePair<string, object>> existFPK = dbFPKs.Where((fpk) => fpk.Key.Contains(messageIn));
                            //поиск фпк в архиве
                            if (existFPK == null || existFPK.Count() == 0)
                            {
                                string path = _GetFPKPathInArchive(rowIndex, messageIn);
                                if(string.IsNullOrEmpty(path))
                                {
                                    // A row with no package is counted and skipped without
                                    // advancing the progress value.
                                    notFoundFpk ++;
                                    continue;
                                }
                                
                                // The temporary copy is deleted once its files have been
                                // extracted.
                                files += FPK.FileUnpack(path, Properties.Settings.Default.UnpackPath, messageIn);
                                Directory.Delete(Path.GetDirectoryName(path), true);
                            }
                            else
                            {
                                files += FPK.FileUnpack((existFPK.First()).Key, Properties.Settings.Default.UnpackPath, messageIn);
                            }

                            progress += progressPerRow;
                            pe.Progress = (int)Math.Min(progress, 100);
                        }
                    }));
                // With no missing packages only the file count is shown. Otherwise unreadable
                // archives are listed when there are any.
                if (notFoundFpk == 0)
                {
                    MessageBox.Show(String.Format(Resource.UnpackFilesText, files.ToString()), Resource.UnpackSelectionFPKTExt, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                    if(_LockArchives.Count == 0)
                    {
                        MessageBox.Show(String.Format(Resource.UnpackFilesText, files.ToString()), Resource.UnpackSelectionFPKTExt, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        StringBuilder sb = new StringBuilder();
                        foreach (var arcLock in _LockArchives)
                        {
                            if (sb.Length > 0) sb.Append(", ");
                            sb.Append(Path.GetFileName(arcLock.Key));
                        }
                        MessageBox.Show(String.Format(Resource.UnpackFilesTextAndLockedArcsText, files.ToString(),sb.ToString()), Resource.UnpackSelectionFPKTExt, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
            }
            catch (Exception exc)
            {
                ExceptionForm.ShowException(exc, Resource.UnpackSelectionFilesText);
            }
        }
        #endregion

        #endregion

        #region misc method
        /// <summary>
        /// Правая кнопка мыши по ячейки
        /// </summary>
        void _DataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Only body cells react. A right-click first makes the clicked cell current, so the
            // context commands act on that row, and then the menu opens at the cursor.
            if (e.RowIndex != -1 && e.ColumnIndex != -1)
            {
                if (e.Button == MouseButtons.Right)
                {
                    DataGridViewCell clickedCell = (sender as DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex];
                    _DataGridView.CurrentCell = clickedCell;

                    System.Drawing.Point relativeMousePosition = _DataGridView.PointToClient(System.Windows.Forms.Cursor.Position);
                    _ContextMenuStrip.Show(this._DataGridView, relativeMousePosition);
                    return;
                }
            }
        }
        /// <summary>
        /// Форма закрывается
        /// </summary>
        void GarneNoForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The stored codes must match those read in GarneNoForm_Shown: 0 maximized, 1
            // minimized, 2 normal.
            switch (this.WindowState)
            {
                case FormWindowState.Maximized:
                    Properties.Settings.Default.MainFormWindowState = 0;
                    break;

                case FormWindowState.Minimized:
                    Properties.Settings.Default.MainFormWindowState = 1;
                    break;

                case FormWindowState.Normal:
                    Properties.Settings.Default.MainFormWindowState = 2;
                    break;

            }
            // A minimized window's place and size are not those it is restored to, so its normal
            // bounds are kept instead.
            Rectangle bounds = this.WindowState == FormWindowState.Minimized ? this.RestoreBounds : this.Bounds;
            // The bounds are saved even for a maximized window, but Shown does not apply them when
            // it restores code 0.
            Properties.Settings.Default.MainFormLocation = bounds.Location;

            Properties.Settings.Default.MainFormWidth = bounds.Width;

            Properties.Settings.Default.MainFormHeight = bounds.Height;

            // The state code and bounds are written to the user settings store.
            Properties.Settings.Default.Save();
        }
        #endregion

        #region misc event menu
        void _AdvancedModeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The mode flips from the item's check state, is saved, and then the menu is rebuilt,
            // because the whole-selection unpack items depend on the mode.
            this._AdvancedMode = this._AdvancedModeToolStripMenuItem.Checked = !this._AdvancedModeToolStripMenuItem.Checked;
            Properties.Settings.Default.AdvancedMode = this._AdvancedMode;
            Properties.Settings.Default.Save();
            this._CreateContextMenu();
            // The filter reopens and the grid is cleared, because the other mode has a different
            // column set and layout file.
            this._ShowFilterForm();
        }
        void _FilterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this._ShowFilterForm();
        }
        void _RefreshStripMenuItem_Click(object sender, EventArgs e)
        {
            // Runs the query again with the filter dialog's current values, without showing it.
            this._FillDataGrid();
        }
        void _VersionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The version text is a fixed literal in this method, not read from the assembly.
            string version = "1.0.0.0 (01.12.2016 15:30:00)";
            MessageBox.Show(string.Format(Resource.VesionText, version), "GarneNo", MessageBoxButtons.OK, MessageBoxIcon.Information);

        }
        /// <summary>
        /// Разрешать произвольные даты
        /// </summary>
        void _AllowArbitraryDatesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The item is hidden for every type but SQL Server, so this runs only there. The
            // choice is saved and the filter reopened so the dialog picks it up.
            this._AllowArbitraryDates = this._AllowArbitraryDatesToolStripMenuItem.Checked = !this._AllowArbitraryDatesToolStripMenuItem.Checked;
            Properties.Settings.Default.AllowArbitraryDates = this._AllowArbitraryDates;
            Properties.Settings.Default.Save();
            this._ShowFilterForm();
        }
        #endregion

        #region misc
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is the designer container. It is disposed only on an explicit dispose and
            // only when it was created.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(GarneNoForm));
            this._MenuStrip = new System.Windows.Forms.MenuStrip();
            this._FileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._SaveTextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._VersionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._ExitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._DatabaseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._SelectionOfBaseForASelectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._StatisticsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._FilterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._RefreshStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._SettingsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._SelectionOfWorkingBaseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.DirectoryForExtractingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._AdvancedModeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._AllowArbitraryDatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._Panel = new System.Windows.Forms.Panel();
            this._InfoLabel = new System.Windows.Forms.Label();
            this._DataGridView = new System.Windows.Forms.DataGridView();
            this._MenuStrip.SuspendLayout();
            this._Panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._DataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // _MenuStrip
            // 
            resources.ApplyResources(this._MenuStrip, "_MenuStrip");
            this._MenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._FileToolStripMenuItem,
            this._DatabaseToolStripMenuItem,
            this._FilterToolStripMenuItem,
            this._RefreshStripMenuItem,
            this._SettingsToolStripMenuItem});
            this._MenuStrip.Name = "_MenuStrip";
            // 
            // _FileToolStripMenuItem
            // 
            resources.ApplyResources(this._FileToolStripMenuItem, "_FileToolStripMenuItem");
            this._FileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._SaveTextToolStripMenuItem,
            this._VersionToolStripMenuItem,
            this._ExitToolStripMenuItem});
            this._FileToolStripMenuItem.Name = "_FileToolStripMenuItem";
            // 
            // _SaveTextToolStripMenuItem
            // 
            resources.ApplyResources(this._SaveTextToolStripMenuItem, "_SaveTextToolStripMenuItem");
            this._SaveTextToolStripMenuItem.Name = "_SaveTextToolStripMenuItem";
            this._SaveTextToolStripMenuItem.Click += new System.EventHandler(this._SaveTextToolStripMenuItem_Click);
            // 
            // _VersionToolStripMenuItem
            // 
            resources.ApplyResources(this._VersionToolStripMenuItem, "_VersionToolStripMenuItem");
            this._VersionToolStripMenuItem.Name = "_VersionToolStripMenuItem";
            this._VersionToolStripMenuItem.Click += new System.EventHandler(this._VersionToolStripMenuItem_Click);
            // 
            // _ExitToolStripMenuItem
            // 
            resources.ApplyResources(this._ExitToolStripMenuItem, "_ExitToolStripMenuItem");
            this._ExitToolStripMenuItem.Name = "_ExitToolStripMenuItem";
            this._ExitToolStripMenuItem.Click += new System.EventHandler(this._ExitToolStripMenuItem_Click);
            // 
            // _DatabaseToolStripMenuItem
            // 
            resources.ApplyResources(this._DatabaseToolStripMenuItem, "_DatabaseToolStripMenuItem");
            this._DatabaseToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._SelectionOfBaseForASelectionToolStripMenuItem,
            this._StatisticsToolStripMenuItem});
            this._DatabaseToolStripMenuItem.Name = "_DatabaseToolStripMenuItem";
            // 
            // _SelectionOfBaseForASelectionToolStripMenuItem
            // 
            resources.ApplyResources(this._SelectionOfBaseForASelectionToolStripMenuItem, "_SelectionOfBaseForASelectionToolStripMenuItem");
            this._SelectionOfBaseForASelectionToolStripMenuItem.Name = "_SelectionOfBaseForASelectionToolStripMenuItem";
            this._SelectionOfBaseForASelectionToolStripMenuItem.Click += new System.EventHandler(this._SelectionOfBaseForASelectionToolStripMenuItem_Click);
            // 
            // _StatisticsToolStripMenuItem
            // 
            resources.ApplyResources(this._StatisticsToolStripMenuItem, "_StatisticsToolStripMenuItem");
            this._StatisticsToolStripMenuItem.Name = "_StatisticsToolStripMenuItem";
            this._StatisticsToolStripMenuItem.Click += new System.EventHandler(this._StatisticsToolStripMenuItem_Click);
            // 
            // _FilterToolStripMenuItem
            // 
            resources.ApplyResources(this._FilterToolStripMenuItem, "_FilterToolStripMenuItem");
            this._FilterToolStripMenuItem.Name = "_FilterToolStripMenuItem";
            this._FilterToolStripMenuItem.Click += new System.EventHandler(this._FilterToolStripMenuItem_Click);
            // 
            // _RefreshStripMenuItem
            // 
            resources.ApplyResources(this._RefreshStripMenuItem, "_RefreshStripMenuItem");
            this._RefreshStripMenuItem.Name = "_RefreshStripMenuItem";
            this._RefreshStripMenuItem.Click += new System.EventHandler(this._RefreshStripMenuItem_Click);
            // 
            // _SettingsToolStripMenuItem
            // 
            resources.ApplyResources(this._SettingsToolStripMenuItem, "_SettingsToolStripMenuItem");
            this._SettingsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._SelectionOfWorkingBaseToolStripMenuItem,
            this.DirectoryForExtractingToolStripMenuItem,
            this._AdvancedModeToolStripMenuItem,
            this._AllowArbitraryDatesToolStripMenuItem});
            this._SettingsToolStripMenuItem.Name = "_SettingsToolStripMenuItem";
            // 
            // _SelectionOfWorkingBaseToolStripMenuItem
            // 
            resources.ApplyResources(this._SelectionOfWorkingBaseToolStripMenuItem, "_SelectionOfWorkingBaseToolStripMenuItem");
            this._SelectionOfWorkingBaseToolStripMenuItem.Name = "_SelectionOfWorkingBaseToolStripMenuItem";
            this._SelectionOfWorkingBaseToolStripMenuItem.Click += new System.EventHandler(this._SelectionOfWorkingBaseToolStripMenuItem_Click);
            // 
            // DirectoryForExtractingToolStripMenuItem
            // 
            resources.ApplyResources(this.DirectoryForExtractingToolStripMenuItem, "DirectoryForExtractingToolStripMenuItem");
            this.DirectoryForExtractingToolStripMenuItem.Name = "DirectoryForExtractingToolStripMenuItem";
            this.DirectoryForExtractingToolStripMenuItem.Click += new System.EventHandler(this.DirectoryForExtractingToolStripMenuItem_Click);
            // 
            // _AdvancedModeToolStripMenuItem
            // 
            resources.ApplyResources(this._AdvancedModeToolStripMenuItem, "_AdvancedModeToolStripMenuItem");
            this._AdvancedModeToolStripMenuItem.Name = "_AdvancedModeToolStripMenuItem";
            this._AdvancedModeToolStripMenuItem.Click += new System.EventHandler(this._AdvancedModeToolStripMenuItem_Click);
            // 
            // _AllowArbitraryDatesToolStripMenuItem
            // 
            resources.ApplyResources(this._AllowArbitraryDatesToolStripMenuItem, "_AllowArbitraryDatesToolStripMenuItem");
            this._AllowArbitraryDatesToolStripMenuItem.Name = "_AllowArbitraryDatesToolStripMenuItem";
            this._AllowArbitraryDatesToolStripMenuItem.Click += new System.EventHandler(this._AllowArbitraryDatesToolStripMenuItem_Click);
            // 
            // _Panel
            // 
            resources.ApplyResources(this._Panel, "_Panel");
            this._Panel.Controls.Add(this._InfoLabel);
            this._Panel.Controls.Add(this._DataGridView);
            this._Panel.Name = "_Panel";
            // 
            // _InfoLabel
            // 
            resources.ApplyResources(this._InfoLabel, "_InfoLabel");
            this._InfoLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this._InfoLabel.Name = "_InfoLabel";
            // 
            // _DataGridView
            // 
            resources.ApplyResources(this._DataGridView, "_DataGridView");
            this._DataGridView.AllowUserToAddRows = false;
            this._DataGridView.AllowUserToDeleteRows = false;
            this._DataGridView.AllowUserToResizeColumns = false;
            this._DataGridView.AllowUserToResizeRows = false;
            this._DataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._DataGridView.MultiSelect = false;
            this._DataGridView.Name = "_DataGridView";
            this._DataGridView.RowHeadersBorderStyle = System.Windows.Forms.DataGridViewHeaderBorderStyle.None;
            this._DataGridView.RowHeadersVisible = false;
            this._DataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this._DataGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this._DataGridView_CellClick);
            this._DataGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this._DataGridView_CellDoubleClick);
            this._DataGridView.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this._DataGridView_CellFormatting);
            this._DataGridView.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this._DataGridView_CellMouseDown);
            this._DataGridView.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this._DataGridView_ColumnHeaderMouseClick);
            this._DataGridView.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this._DataGridView_EditingControlShowing);
            // 
            // GarneNoForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._Panel);
            this.Controls.Add(this._MenuStrip);
            this.MainMenuStrip = this._MenuStrip;
            this.Name = "GarneNoForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.GarneNoForm_FormClosing);
            this.Shown += new System.EventHandler(this.GarneNoForm_Shown);
            this._MenuStrip.ResumeLayout(false);
            this._MenuStrip.PerformLayout();
            this._Panel.ResumeLayout(false);
            this._Panel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._DataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
