/*
 * Shows the details of one message taken from a grid row. Load copies that row's cells into
 * read-only text boxes, then queries the database for the message's file list and its recipients,
 * with queue times and delivery and read report status. The row, connection string and database
 * type are stored once by the constructor and read later by Load and the unpack handlers. For both
 * grids, the headers, column order, widths and visibility can be edited in a dialog and are kept
 * in XML files beside the executable. With the MSSQL type, a context menu on the files grid
 * unpacks the message's package from a local folder or a zip archive into a chosen folder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

using Foss.FUIS.ErrorUI;
using Foss.FUIS;

using Ionic.Zip;

using Microsoft.Win32;

namespace GarneNo.net
{
    /// <summary>
    /// Форма расширенного просмотра деталей.
    /// </summary>
    public class AdvancedDetailedForm : Form
    {
        /// <summary>
        /// Выбранная строка.
        /// </summary>
        private DataGridViewRow _SelectedRow;

        /// <summary>
        /// Строка соединения.
        /// </summary>
        private string _ConnectionString;

        /// <summary>
        /// Контекстное меню.
        /// </summary>
        private ContextMenuStrip _ContextMenuStrip;

        /// <summary>
        /// Тип базы данных.
        /// </summary>
        private DataBaseType _DataBaseType;

        #region Дизайнер Windows

        /// <summary>
        /// Обязательная переменная конструктора.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label _SubjectLabel;
        private System.Windows.Forms.TextBox _SubjectTextBox;
        private System.Windows.Forms.Label _SenderAddressLabel;
        private System.Windows.Forms.TextBox _senderAddressTextBox;
        private System.Windows.Forms.GroupBox _FileDatabaseGroupBox;
        private System.Windows.Forms.GroupBox _DatabaseRecipientsGroupBox;
        private System.Windows.Forms.Button _OkButton;
        private System.Windows.Forms.DataGridView _FilesDataGridView;
        private System.Windows.Forms.DataGridView _RecipientsDataGridView;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.Label _MessageInLabel;
        private System.Windows.Forms.TextBox _MessageINTextBox;
        private System.Windows.Forms.Label _ReceiptByKnotLabel;
        private System.Windows.Forms.TextBox _ReceiptByKnotTextBox;
        private System.Windows.Forms.Label _TimeCreateMessageLabel;
        private System.Windows.Forms.TextBox _TimeCreateMessageTextBox;
        private System.Windows.Forms.Label _KnotSenderLabel;
        private System.Windows.Forms.TextBox _KnotSenderTextBox;
        private System.Windows.Forms.Label _PriorityLabel;
        private System.Windows.Forms.TextBox _PriorityTextBox;
        private System.Windows.Forms.Label _SizeMessageLabel;
        private System.Windows.Forms.TextBox _SizeMessageTextBox;
        private System.Windows.Forms.Label _NumberRecipientsLabel;
        private System.Windows.Forms.TextBox _NumberRecipientsTextBox;
        private System.Windows.Forms.Label _NumberOfAttachmentsLabel;
        private System.Windows.Forms.TextBox _NumberOfAttachmentsTextBox;
        private System.Windows.Forms.Label _ReceivedFromKnotLabel;
        private System.Windows.Forms.TextBox _ReceivedFromKnotTextBox;
        private System.Windows.Forms.Label _MessageTypeLabel;
        private System.Windows.Forms.TextBox _MessageTypeTextBox;
        /// <summary>
        /// These are the recipient grid columns. Their Name values (FULLADDRESS, DIR, XT, RT,
        /// RCODE, RTR, ERCODE, RTP) are the string keys that the fill methods and CellFormatting
        /// use to address cells, so renaming a column means changing every one of those lookups.
        /// </summary>
        private DataGridViewTextBoxColumn FULLADDRESS;
        private DataGridViewTextBoxColumn DIR;
        private DataGridViewTextBoxColumn XT;
        private DataGridViewTextBoxColumn RT;
        private DataGridViewTextBoxColumn RCODE;
        private DataGridViewTextBoxColumn RTR;
        private DataGridViewTextBoxColumn ERCODE;
        private DataGridViewTextBoxColumn RTP;

        #endregion

        /// <summary>
        /// Конструктор.
        /// </summary>
        /// <param name="selectedRow">Выбранная строка.</param>
        /// <param name="connectionString">Строка соединения.</param>
        /// <param name="type">Тип базы данных.</param>
        public AdvancedDetailedForm(DataGridViewRow selectedRow, String connectionString, DataBaseType type)
        {
            // Designer controls have to exist before anything touches them. The three fields below
            // are only stored here and are first read when Load runs or when a menu item is
            // clicked.
            InitializeComponent();

            _SelectedRow = selectedRow;
            _ConnectionString = connectionString;
            _DataBaseType = type;

            // The unpack menu is built only for MSSQL. For any other type _ContextMenuStrip stays
            // null, so right-clicks on the files grid show nothing and edited cells get no menu.
            if (type == DataBaseType.MSSQL)
            {
                _ContextMenuStrip = new ContextMenuStrip();
                _ContextMenuStrip.Items.Add(Resource.UnpackFPKText);
                _ContextMenuStrip.Items.Add(Resource.UnpackFilesFPKText);

                // Handlers are bound by position: item 0 goes to _UnpackFPKText_Click and item 1
                // to _UnpackFilesFPKText_Click. Adding or reordering items means keeping these
                // indexes in step with the two Add calls above.
                _ContextMenuStrip.Items[0].Click += _UnpackFPKText_Click;
                _ContextMenuStrip.Items[1].Click += _UnpackFilesFPKText_Click;
            }
        }

        /// <summary>
        /// Обработчик нажатия на контекстное меню "Распаковать ВПП".
        /// </summary>
        /// <param name="sender">Отправитель сообщения.</param>
        /// <param name="e">Аргумент.</param>
        private void _UnpackFPKText_Click(object sender, EventArgs e)
        {
            // When no unpack folder is saved, the user is first asked whether to choose one.
            // Answering No ends the action without touching anything.
            if (String.IsNullOrEmpty(Properties.Settings.Default.UnpackPath))
            {
                if (MessageBox.Show(Resource.NotSetDirectoryUnpackingQuestion, Resource.UnpackFPKText, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }

                // _SetDefaultUnpackPath returns true when its folder dialog is cancelled, so true
                // means stop here. False means a folder was chosen and saved, and the action goes
                // on.
                if (_SetDefaultUnpackPath())
                {
                    return;
                }
            }

            // Both Be and Arc must exist, because the search below looks in Be first and falls
            // back to the archives in Arc. _SearchFossMail32Folders reports whichever folder is
            // missing, and this handler then ends.
            if (!_SearchFossMail32Folders(Resource.UnpackFPKText))
            {
                return;
            }

            // This check comes only after the folder prompts, so the user can be asked to choose a
            // folder even when no row is selected.
            if (_SelectedRow == null)
            {
                return;
            }

            // The wait cursor is restored when the using block ends, whether that is a success, an
            // early return or an exception caught inside it.
            using (new SystemWaitCursor())
            {
                try
                {
                    // Registry.GetValue gives null when the key is absent, and the null default
                    // covers a missing value name. In either case, or for an empty value, the
                    // fixed default folder below is used instead.
                    String m_RootFossMail32Path = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Foss\FossMail32", "InstallDir", null) as String;

                    /* если пути нет, то устанавливаем по умолчанию диск "C" */
                    if (String.IsNullOrEmpty(m_RootFossMail32Path))
                    {
                        m_RootFossMail32Path = "C:\\FossMail32";
                    }

                    // Packages not yet archived are looked for directly in the Be subfolder of the
                    // install directory.
                    String m_FossMail32BePath = Path.Combine(m_RootFossMail32Path, "Be");

                    /* проверяем наличие файла ввп для сообщения */
                    DataGridViewCell messageINCell = _SelectedRow.Cells["MESSAGEIN"];
                    // This check is a guard only: a null cell ends the action quietly, with no
                    // message.
                    if (messageINCell == null)
                    {
                        return;
                    }

                    // The cast needs the cell to hold a string. A DBNull value throws here and is
                    // shown by the exception dialog in the catch below.
                    String messageIN = (String)messageINCell.Value;

                    // Only the top level of Be is listed. The dictionary serves as a set of full
                    // file paths; its null values carry nothing.
                    using (IEnumerator<String> e_ = Directory.EnumerateFiles(m_FossMail32BePath).GetEnumerator())
                    {
                        Dictionary<String, Object> fpks = new Dictionary<String, Object>();

                        while (e_.MoveNext())
                        {
                            fpks[e_.Current] = null;
                        }

                        // Files are matched by substring on the full path, so a file is taken when
                        // its path contains the message identifier anywhere. With several matches,
                        // the first in enumeration order is the one unpacked.
                        IEnumerable<KeyValuePair<String, Object>> results = fpks.Where(fpk => fpk.Key.Contains(messageIN));

                        /* если не найден, то просматриваем архив */
                        if (results == null || results.Count() == 0)
                        {
                            // Fallback: _GetFPKPathInArchive extracts a matching entry into a
                            // fresh temp folder and returns its path. It returns an empty string
                            // when no archive for the receipt date holds the identifier.
                            String fpkFileName = _GetFPKPathInArchive(m_RootFossMail32Path, messageIN);
                            if (String.IsNullOrEmpty(fpkFileName))
                            {
                                MessageBox.Show(Resource.CouldNotFindFPKText, Resource.UnpackFPKText, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return;
                            }

                            // FPKUnpack receives the package file, then the message identifier,
                            // then the target folder. FileUnpack in the other handler takes the
                            // folder before the identifier, so the two calls must not be swapped
                            // blindly.
                            FPK.FPKUnpack(fpkFileName, messageIN, Properties.Settings.Default.UnpackPath);
                            // Deleting the parent folder removes the whole GUID temp folder
                            // created by _GetFPKPathInArchive, not just the extracted file. A
                            // package found directly in Be is never deleted.
                            Directory.Delete(Path.GetDirectoryName(fpkFileName), true);
                        }
                        else
                        {
                            FPK.FPKUnpack(results.First().Key, messageIN, Properties.Settings.Default.UnpackPath);
                        }
                    }

                    // Reached only when the unpack call returned without throwing; any exception
                    // skips this message and goes to the catch.
                    MessageBox.Show(Resource.UnpackingCompletedText, Resource.UnpackFPKText, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                catch (Exception ex)
                {
                    // Any failure from the registry, the file system, an archive or the unpack
                    // itself is shown in the shared exception dialog under this action's caption.
                    ExceptionForm.ShowException(ex, Resource.UnpackFPKText);
                }
            }
        }

        /// <summary>
        /// Обработчик нажатия на контекстное меню "Распаковать файлы ВПП".
        /// </summary>
        /// <param name="sender">Отправитель сообщения.</param>
        /// <param name="e">Аргумент.</param>
        private void _UnpackFilesFPKText_Click(object sender, EventArgs e)
        {
            // Runs the same checks, folder lookup and search as _UnpackFPKText_Click; only the
            // unpack call and captions differ. A change to the search logic therefore has to be
            // made in both handlers.
            if (String.IsNullOrEmpty(Properties.Settings.Default.UnpackPath))
            {
                if (MessageBox.Show(Resource.NotSetDirectoryUnpackingQuestion, Resource.UnpackFilesFPKText, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                {
                    return;
                }

                if (_SetDefaultUnpackPath())
                {
                    return;
                }
            }

            if (!_SearchFossMail32Folders(Resource.UnpackFilesFPKText))
            {
                return;
            }

            if (_SelectedRow == null)
            {
                return;
            }

            using (new SystemWaitCursor())
            {
                try
                {
                    // The same install-directory lookup and fixed fallback are used as in
                    // _SearchFossMail32Folders, so the folder checked there is the one searched
                    // here.
                    String m_RootFossMail32Path = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Foss\FossMail32", "InstallDir", null) as String;

                    /* если пути нет, то устанавливаем по умолчанию диск "C" */
                    if (String.IsNullOrEmpty(m_RootFossMail32Path))
                    {
                        m_RootFossMail32Path = "C:\\FossMail32";
                    }

                    String m_FossMail32BePath = Path.Combine(m_RootFossMail32Path, "Be");

                    /* проверяем наличие файла ввп для сообщения */
                    DataGridViewCell messageINCell = _SelectedRow.Cells["MESSAGEIN"];
                    if (messageINCell == null)
                    {
                        return;
                    }

                    String messageIN = (String)messageINCell.Value;

                    using (IEnumerator<String> e_ = Directory.EnumerateFiles(m_FossMail32BePath).GetEnumerator())
                    {
                        Dictionary<String, Object> fpks = new Dictionary<String, Object>();

                        while (e_.MoveNext())
                        {
                            fpks[e_.Current] = null;
                        }

                        // This uses the same full-path substring match as the other handler; the
                        // first match is used when there are several.
                        IEnumerable<KeyValuePair<String, Object>> results = fpks.Where(fpk => fpk.Key.Contains(messageIN));

                        /* если не найден, то просматриваем архив */
                        if (results == null || results.Count() == 0)
                        {
                            String fpkFileName = _GetFPKPathInArchive(m_RootFossMail32Path, messageIN);
                            if (String.IsNullOrEmpty(fpkFileName))
                            {
                                MessageBox.Show(Resource.CouldNotFindFPKText, Resource.UnpackFPKText, MessageBoxButtons.OK, MessageBoxIcon.Information);
                                return;
                            }

                            // FileUnpack takes the target folder before the message identifier,
                            // the reverse of FPKUnpack's argument order.
                            FPK.FileUnpack(fpkFileName, Properties.Settings.Default.UnpackPath, messageIN);
                            // Removes the temp GUID folder that holds the extracted archive entry,
                            // once unpacking has finished.
                            Directory.Delete(Path.GetDirectoryName(fpkFileName), true);
                        }
                        else
                        {
                            FPK.FileUnpack(results.First().Key, Properties.Settings.Default.UnpackPath, messageIN);
                        }
                    }

                    MessageBox.Show(Resource.UnpackingCompletedText, Resource.UnpackFilesFPKText, MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }
                catch (Exception ex)
                {
                    ExceptionForm.ShowException(ex, Resource.UnpackFilesFPKText);
                }
            }
        }

        /// <summary>
        /// Получить путь до сообщения в архиве.
        /// </summary>
        /// <param name="fossMailPath">Путь к каталогу FossMail3.2</param>
        /// <param name="messageIn">Сообщение IN.</param>
        /// <returns>Путь или string.Empty</returns>
        private String _GetFPKPathInArchive(String fossMailPath, String messageIn)
        {
            // Archives are kept in the Arc subfolder of the install directory that the caller
            // passes in.
            String m_FossMail32ArcPath = Path.Combine(fossMailPath, "Arc");

            /* берем из поля IT значение года и месяца */
            DataGridViewCell transitTimeCell = _SelectedRow.Cells["IT"];

            // IT holds a yyyyMMddHHmmss number. Its text from index 2 for six characters is
            // yyMMdd, giving the mask yyMMdd*.zip*, so only archives whose names start with that
            // receipt date are opened. A value shorter than eight characters makes Substring
            // throw, and the handler's catch shows it.
            if (transitTimeCell == null)
            {
                return String.Empty;
            }

            /* маска поиска файла архива */
            string fileArcMask = transitTimeCell.Value.ToString().Substring(2, 6) + "*.zip*";

            /* ищем файлы архивов по маске */
            string[] zipFiles = Directory.GetFiles(m_FossMail32ArcPath, fileArcMask);

            // This stays empty unless some archive yields a matching entry, and an empty result is
            // what callers read as not found.
            string fpkFileName = String.Empty;

            // Directory.GetFiles returns an empty array when nothing matches the mask, and then
            // the loop below never runs.
            if (zipFiles != null && zipFiles.Length > 0)
            {
                foreach (string zipFile in zipFiles)
                {
                    // An archive that cannot be opened or read is skipped silently so the search
                    // moves on to the next file. A failure while extracting is swallowed the same
                    // way, and the search continues.
                    try
                    {
                        // Each archive is opened only long enough to search its entry names and
                        // extract at most one entry. The using block closes it before the next
                        // archive is tried.
                        using (ZipFile zip = new ZipFile(zipFile))
                        {
                            bool isExist = false;

                            // Entry names are matched by substring, like the Be search. Count and
                            // First below both run this filter over the entry names.
                            IEnumerable<String> entries = zip.EntryFileNames.Where((x) => { return x.Contains(messageIn); });

                            if (entries != null && entries.Count() > 0)
                            {
                                isExist = true;
                            }

                            if (isExist)
                            {
                                // Each extraction gets a new GUID folder under TEMP so it cannot
                                // collide with files from earlier unpacks. The folder must outlive
                                // this method because the caller unpacks from the returned path,
                                // then deletes the folder.
                                String tempDirectory = Path.Combine(Environment.GetEnvironmentVariable("TEMP"), Guid.NewGuid().ToString());
                                // CreateDirectory has to run before File.Create, which does not
                                // create missing folders.
                                Directory.CreateDirectory(tempDirectory);

                                /* получаем ВПП из архива */
                                // The first matched entry is written into that folder under its
                                // own name, wherever it lies in the archive.
                                ZipEntry entry = zip[entries.First()];
                                String entryPath = Path.Combine(tempDirectory, Path.GetFileName(entry.FileName));
                                using (FileStream stream = File.Create(entryPath))
                                    entry.Extract(stream);
                                fpkFileName = entryPath;

                                // The first archive that holds a match ends the search, even when
                                // later archives for the same date might also hold one.
                                break;
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }

            // The extracted file's full path is returned, or an empty string when no archive
            // matched.
            return fpkFileName;
        }

        /// <summary>
        /// Установить папку по умолчанию. 
        /// </summary>
        /// <returns>true - прерывание, false - продолжение.</returns>
        private Boolean _SetDefaultUnpackPath()
        {
            // The dialog is disposed when the using block ends, after its selected path has been
            // read.
            using (FolderBrowserDialog folderDialog = new FolderBrowserDialog())
            {
                String unpackPath = Properties.Settings.Default.UnpackPath;
                /*
                 * если установлен путь, то выставляем его
                 */
                if (!String.IsNullOrEmpty(unpackPath))
                {
                    // The dialog opens on the saved folder and names it in the description. When
                    // no folder is saved, it opens with its own defaults.
                    folderDialog.SelectedPath = unpackPath;
                    folderDialog.Description = String.Format(Resource.CatalogText, unpackPath);
                }

                // Cancel returns true, which both handlers read as stop. Any other result saves
                // the selected path and returns false.
                if (folderDialog.ShowDialog() == DialogResult.Cancel)
                {
                    return true;
                }

                Properties.Settings.Default.UnpackPath = folderDialog.SelectedPath;
                // Save persists the choice, so later unpacks go straight to the search without
                // prompting.
                Properties.Settings.Default.Save();
            }

            return false;
        }

        /// <summary>
        /// Поиск папок FossMail32 на жестком диске.
        /// </summary>
        /// <param name="caption">Надпись.</param>
        /// <returns>true - папки есть. false - папак нет.</returns>
        private Boolean _SearchFossMail32Folders(String caption)
        {
            // The install directory is resolved exactly as in the handlers, with the same fixed
            // fallback, so the folders checked here are the ones searched later.
            String m_RootFossMail32Path = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Foss\FossMail32", "InstallDir", null) as String;

            /* если пути нет, то устанавливаем по умолчанию диск "C" */
            if (String.IsNullOrEmpty(m_RootFossMail32Path))
            {
                m_RootFossMail32Path = "C:\\FossMail32";
            }

            /* проверяем существует ли каталог FossMail32\Be */
            if (!Directory.Exists(Path.Combine(m_RootFossMail32Path, "Be")))
            {
                // Be is checked before Arc, so when both are missing only the Be message is shown.
                MessageBox.Show(String.Format(Resource.FolderBeNotExistText, m_RootFossMail32Path), caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            /* проверяем существует ли каталог FossMail32\Arc */
            if (!Directory.Exists(Path.Combine(m_RootFossMail32Path, "Arc")))
            {
                MessageBox.Show(String.Format(Resource.FolderArcNotExistText, m_RootFossMail32Path), caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Restores the saved window bounds, fills the text boxes from the selected row, then loads
        /// files and recipients from the database. Each cell read has its own try, so a mistyped
        /// value leaves only that box empty.
        /// </summary>
        private void AdvancedDetailedForm_Load(object sender, EventArgs e)
        {
            try
            {
                // A failure while reading the saved bounds is ignored; any values already applied
                // before it stay, and the rest keep their designer values.
                Location = Properties.Settings.Default.AdvancedDetailedFormLocation;

                Width = Properties.Settings.Default.AdvancedDetailedFormWidth;

                Height = Properties.Settings.Default.AdvancedDetailedFormHeight;
            }
            catch
            {
            }

            // The connection is created before the try so that the finally below reaches it on
            // every path, including the early returns.
            DbConnection connection = DataBaseFactory.GetConnection(_DataBaseType, _ConnectionString);

            try
            {
                /* выбрана строка */
                if (_SelectedRow == null)
                {
                    // With no row there is nothing to show, and both grids stay empty.
                    return;
                }

                /* вх. сообщение */
                DataGridViewCell messageinCell = _SelectedRow.Cells["MESSAGEIN"];
                if (messageinCell != null)
                {
                    try
                    {
                        String messagein = (String)messageinCell.Value;
                        // The form title becomes IN= followed by the identifier, set before the
                        // text box.
                        _SetFormCaption(messagein);
                        _MessageINTextBox.Text = messagein;
                    }
                    catch
                    {
                    }
                }

                /* адрес отправителя */
                DataGridViewCell senderCell = _SelectedRow.Cells["X400_SENDER"];
                if (senderCell != null)
                {
                    try
                    {
                        _senderAddressTextBox.Text = (String)senderCell.Value;
                    }
                    catch
                    {
                    }
                }

                /* дата и время получения на узле */
                DataGridViewCell receiptCell = _SelectedRow.Cells["IT"];
                if (receiptCell != null)
                {
                    try
                    {
                        // IT and ST are unboxed as Int64, and their decimal digits are parsed as
                        // yyyyMMddHHmmss. A value of another type throws and leaves its box empty;
                        // a non-matching number gives an empty string.
                        Int64 receipt = (Int64)receiptCell.Value;
                        _ReceiptByKnotTextBox.Text = _ShortFormDateFormat(receipt.ToString());
                    }
                    catch
                    {
                    }
                }

                /* дата и время создания сообщения */
                DataGridViewCell creationCell = _SelectedRow.Cells["ST"];
                if (creationCell != null)
                {
                    try
                    {
                        Int64 creation = (Int64)creationCell.Value;
                        _TimeCreateMessageTextBox.Text = _ShortFormDateFormat(creation.ToString());
                    }
                    catch
                    {
                    }
                }

                /* узел-отправитель */
                DataGridViewCell firstHost = _SelectedRow.Cells["FIRST_HOST"];
                if (firstHost != null)
                {
                    try
                    {
                        _KnotSenderTextBox.Text = (String)firstHost.Value;
                    }
                    catch
                    {
                    }
                }

                /* важность */
                DataGridViewCell priorityCell = _SelectedRow.Cells["PR"];
                if (priorityCell != null)
                {
                    try
                    {
                        String priority = (String)priorityCell.Value;
                        // One-letter priority codes are turned into display text, and unknown
                        // codes give an empty box.
                        _PriorityTextBox.Text = _ConvertPriorityInText(priority);
                    }
                    catch
                    {
                    }
                }

                /* тема */
                DataGridViewCell subjectCell = _SelectedRow.Cells["TH"];
                if (subjectCell != null)
                {
                    try
                    {
                        _SubjectTextBox.Text = (String)subjectCell.Value;
                    }
                    catch
                    {
                    }
                }

                /* размер сообщения */
                DataGridViewCell sizeMessageCell = _SelectedRow.Cells["SIZEOFMESS"];
                if (sizeMessageCell != null)
                {
                    try
                    {
                        // SIZEOFMESS has to hold a boxed Int32 exactly. Any other boxed type
                        // throws on unboxing and leaves the box empty.
                        Int32 size = (Int32)sizeMessageCell.Value;
                        _SizeMessageTextBox.Text = InformationSizeFormatter.ToString(size);
                    }
                    catch
                    {
                    }
                }

                /* кол-во получателей */
                DataGridViewCell recipientsCountCell = _SelectedRow.Cells["RECPNUMBER"];
                if (recipientsCountCell != null)
                {
                    try
                    {
                        // RECPNUMBER and FILENUMBER follow the same exact-Int32 rule; they are
                        // shown as plain digits.
                        Int32 count = (Int32)recipientsCountCell.Value;
                        _NumberRecipientsTextBox.Text = count.ToString();
                    }
                    catch
                    {
                    }
                }

                /* кол-во вложений */
                DataGridViewCell attachmentsCount = _SelectedRow.Cells["FILENUMBER"];
                if (attachmentsCount != null)
                {
                    try
                    {
                        Int32 count = (Int32)attachmentsCount.Value;
                        _NumberOfAttachmentsTextBox.Text = count.ToString();
                    }
                    catch
                    {
                    }
                }

                /* получено от узла */
                DataGridViewCell fromHostCell = _SelectedRow.Cells["FROM_HOST"];
                if (fromHostCell != null)
                {
                    try
                    {
                        _ReceivedFromKnotTextBox.Text = (String)fromHostCell.Value;
                    }
                    catch
                    {
                    }
                }

                /* тип сообщения */
                DataGridViewCell msgType = _SelectedRow.Cells["MESS_TYPE"];
                if (msgType != null)
                {
                    try
                    {
                        _MessageTypeTextBox.Text = (String)msgType.Value;
                    }
                    catch
                    {
                    }
                }
                
                /* получаем файлы */
                DataGridViewCell idCell = _SelectedRow.Cells["ID"];
                Int64 id = -1;
                if (idCell != null)
                {
                    // A DBNull or non-Int64 ID throws here, outside the per-field guards. The
                    // outer catch reports it and neither grid is filled.
                    id = (Int64)idCell.Value;
                }

                // -1 remains only when there was no ID cell, and then neither grid is loaded.
                if (id == -1)
                {
                    return;
                }

                /* таблица названий файлов */
                String sqlFilesText = String.Format(@"SELECT FILENAME, FSIZE, FTIME FROM FILELIST WHERE MESSAGEID={0}", id);
                DbDataAdapter filesAdapter = DataBaseFactory.GetDataAdapter(_DataBaseType, _ConnectionString, sqlFilesText);
                DataTable filesTable = new DataTable();
                // InvariantCulture on the table keeps its own comparisons and formatting
                // independent of the user's locale.
                filesTable.Locale = CultureInfo.InvariantCulture;
                filesAdapter.Fill(filesTable);

                /* источник данных */
                _FilesDataGridView.DataSource = filesTable;

                /* автоматическая ширина столбцов */
                _FilesDataGridView.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);

                /* настройка таблицы */
                if (_FilesDataGridView.Columns["FILENAME"] != null)
                {
                    // This is set after AutoResizeColumns, so the fixed 255 overrides the
                    // automatic width. A saved layout applied afterwards can override it again.
                    _FilesDataGridView.Columns["FILENAME"].HeaderText = Resource.FileNameText;
                    _FilesDataGridView.Columns["FILENAME"].Width = 255;
                }

                if (_FilesDataGridView.Columns["FSIZE"] != null)
                {
                    _FilesDataGridView.Columns["FSIZE"].HeaderText = Resource.FileSizeText;
                }

                if (_FilesDataGridView.Columns["FTIME"] != null)
                {
                    _FilesDataGridView.Columns["FTIME"].HeaderText = Resource.FileTimeCreationText;
                }

                /* установка значений из файла */
                _SetInDataGridViewConfigValue(_FilesDataGridView, "TblFl.xml");

                /* тип выполнения запроса */
                Byte rt = 0;
                DataGridViewCell rtCell = _SelectedRow.Cells["RT"];
                // A missing cell or DBNull leaves rt at 0, which is handled like a message with no
                // report requested.
                if (rtCell != null && !DBNull.Value.Equals(rtCell.Value))
                {
                    /* 
                     * Fossmail3.2 обрабатывает как Byte
                     * Foss2.5 обрабатывает как SByte
                     */
                    try
                    {
                        // Unboxing needs the exact boxed type, so an SByte value makes the Byte
                        // cast throw and the catch converts it through SByte. A negative SByte
                        // such as -1 becomes 255, which matches no case in the switch below.
                        rt = (Byte)rtCell.Value;
                    }
                    catch
                    {
                        rt = (Byte)(SByte)rtCell.Value;
                    }
                }

                /* работаем с получателями */
                connection.Open();

                // Every recipient, queue and report query below runs on this one connection and
                // transaction.
                DbTransaction transaction = connection.BeginTransaction();

                string sqlRecipients = String.Format(@"SELECT RECIPIENT, DIR FROM RECIPIENTS WHERE MESSAGEID={0}", id);

                // Maps each recipient ID to all the DIR values read for it, in row order.
                Dictionary<Int64, String[]> telmerixResult = new Dictionary<Int64, String[]>();

                using (DbCommand cmd = connection.CreateCommand())
                {
                    cmd.CommandText = sqlRecipients;
                    cmd.Transaction = transaction;
                    using (DbDataReader recipientsReader = cmd.ExecuteReader())
                    {
                        while (recipientsReader.Read())
                        {
                            // -1 marks a NULL recipient, and such rows are skipped entirely. A
                            // NULL DIR becomes an empty string.
                            Int64 recipient = -1;
                            String dir = String.Empty;

                            if (!recipientsReader.IsDBNull(0))
                            {
                                recipient = recipientsReader.GetInt64(0);
                            }

                            if (!recipientsReader.IsDBNull(1))
                            {
                                dir = recipientsReader.GetString(1);
                            }

                            if (recipient != -1)
                            {
                                String[] dirCollection;
                                // Arrays have a fixed size, so a repeated recipient rebuilds its
                                // array one element longer. Example: rows (5,A), (5,B), (7,C) give
                                // 5 → [A, B] and 7 → [C].
                                if (telmerixResult.TryGetValue(recipient, out dirCollection))
                                {
                                    /* создаем и добавляем в List */
                                    List<String> list = new List<String>();
                                    list.AddRange(dirCollection);
                                    list.Add(dir);

                                    /* переустанавливаем значения ключа */
                                    telmerixResult[recipient] = list.ToArray();
                                }
                                else
                                {
                                    telmerixResult[recipient] = new String[] { dir };
                                }
                            }
                        }
                    }
                }

                if (telmerixResult.Count > 0)
                {
                    foreach (KeyValuePair<Int64, String[]> kvp in telmerixResult)
                    {
                        // Each recipient gets one grid row per DIR value, and firstRowIndex keeps
                        // the first so that the RT and report columns are written only there. For
                        // 5 → [A, B], two rows are added and filled, and only the first is marked.
                        int firstRowIndex = _RecipientsDataGridView.Rows.Add();
                        Int32 currentRowIndex = firstRowIndex;

                        for (Int32 i = 0; i < kvp.Value.Length; ++i)
                        {
                            /* заполняем получателя */
                            _FillRecipient(connection, transaction, id, kvp.Key, kvp.Value[i], currentRowIndex);

                            // A further row is added only between values, so no empty row is left
                            // after the last DIR.
                            if (i != kvp.Value.Length - 1)
                            {
                                currentRowIndex = _RecipientsDataGridView.Rows.Add();
                            }
                        }
                        
                        // rt decides which reports are looked up: 0 and 1 look up delivery, 2
                        // reading, 3 both. Any other value writes no RT text and looks up nothing.
                        switch (rt)
                        {
                            case 0:
                                /* не просил по квитанции на корешке сообщения */
                                _RecipientsDataGridView.Rows[firstRowIndex].Cells["RT"].Value = Resource.DidNotInquiredText;

                                /* проверяем наличие квитанции о доставке */
                                _FillDeliveryReport(connection, transaction, firstRowIndex, id, kvp.Key);
                                break;
                            case 1:
                                /* просил квитанцию о доставке */
                                _RecipientsDataGridView.Rows[firstRowIndex].Cells["RT"].Value = Resource.DeliveryText;

                                /* проверяем наличие квитанции о доставке */
                                _FillDeliveryReport(connection, transaction, firstRowIndex, id, kvp.Key);
                                break;
                            case 2:
                                /* просил квитанцию о чтении */
                                _RecipientsDataGridView.Rows[firstRowIndex].Cells["RT"].Value = Resource.ReadingText;

                                /* проверяем наличие квитанции о чтении */
                                _FillReadingReport(connection, transaction, firstRowIndex, id, kvp.Key);
                                break;
                            case 3:
                                /* просил и о доставке и о чтении */
                                _RecipientsDataGridView.Rows[firstRowIndex].Cells["RT"].Value = Resource.DeliveryReadingText;

                                /* проверяем наличие квитанции о доставке */
                                _FillDeliveryReport(connection, transaction, firstRowIndex, id, kvp.Key);
                                /* проверяем наличие квитанции о чтении */
                                _FillReadingReport(connection, transaction, firstRowIndex, id, kvp.Key);
                                break;
                        }
                    }
                }

                /* автоматическая ширина столбцов */
                _RecipientsDataGridView.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);

                /* установка значений из файла */
                _SetInDataGridViewConfigValue(_RecipientsDataGridView, "TblRcp.xml");
            }
            catch (Exception ex)
            {
                // Any unguarded failure, such as a query error, is shown with an empty caption.
                // Rows already added stay in the recipients grid.
                ExceptionForm.ShowException(ex, String.Empty);
            }
            finally
            {
                // Runs on every exit from the try, including the early returns.
                connection.Close();
            }
        }

        /// <summary>
        /// Текст короткого формата даты.
        /// </summary>
        /// <param name="value">Значение.</param>
        /// <returns>Форматированный текст.</returns>
        private String _ShortFormDateFormat(String value)
        {
            // Returns yyyy/MM/dd HH:mm:ss for a value that parses exactly as yyyyMMddHHmmss.
            // Anything else gives an empty string, including null or a value with fewer digits.
            String ret = String.Empty;

            try
            {
                DateTime time = DateTime.ParseExact(value, "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                ret = time.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
            }
            catch
            {
            }

            return ret;
        }

        /// <summary>
        /// Конвертировать приоритет в text.
        /// </summary>
        /// <param name="priority">Приоритет.</param>
        /// <returns>Результат.</returns>
        private String _ConvertPriorityInText(String priority)
        {
            String result = String.Empty;
            // Codes are compared case-sensitively, so lowercase codes or null fall through to the
            // empty result.
            switch (priority)
            {
                case "L":
                    result = Resource.PriorityLowText;
                    break;
                case "N":
                    result = Resource.PriorityNormalText;
                    break;
                case "H":
                    result = Resource.PriorityHighText;
                    break;
                case "A":
                    result = Resource.PriorityAbsoluteText;
                    break;
            }

            return result;
        }

        /// <summary>
        /// Установить значение поля из конфиг-файла.
        /// </summary>
        /// <param name="dataGrid">Таблица.</param>
        /// <param name="fileName">Имя конфиг-файла.</param>
        private void _SetInDataGridViewConfigValue(DataGridView dataGrid, String fileName)
        {
            // The file is looked for beside the executing assembly, the same place _ShowConfigForm
            // writes it.
            String configFilePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), fileName);

            Columns tableColumns = null;
            try
            {
                // A missing, unreadable or malformed file leaves tableColumns null and the grid as
                // it is.
                if (File.Exists(configFilePath))
                {
                    using (FileStream fs = File.OpenRead(configFilePath))
                    {
                        XmlSerializer xmlSerializer = new XmlSerializer(typeof(Columns));
                        tableColumns = (Columns)xmlSerializer.Deserialize(fs);
                    }
                }
            }
            catch
            {
            }

            if (tableColumns != null && tableColumns.Fields != null && tableColumns.Fields.Count > 0)
            {
                foreach (Columns.Field field in tableColumns.Fields)
                {
                    // Fields that name a column the grid does not have are skipped. For the
                    // others, header, display position, width and visibility all come from the
                    // file.
                    if (dataGrid.Columns[field.UniqNameField] != null)
                    {
                        dataGrid.Columns[field.UniqNameField].HeaderText = field.Name;
                        dataGrid.Columns[field.UniqNameField].DisplayIndex = field.ColumnIndex;
                        dataGrid.Columns[field.UniqNameField].Width = field.Width;
                        dataGrid.Columns[field.UniqNameField].Visible = field.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Проверка наличия квитанции о доставке.
        /// </summary>
        /// <param name="connection">Подключение.</param>
        /// <param name="transaction">Транзакция.</param>
        /// <param name="rowIndex">Индекс строки в таблице для заполнения.</param>
        /// <param name="messageID">Идентификатор сообщения.</param>
        /// <param name="recpIndex">Получатель.</param>
        private void _FillDeliveryReport(DbConnection connection, DbTransaction transaction, Int32 rowIndex, Int64 messageID, Int64 recpIndex)
        {
            // Report type 1 selects the delivery reports for this message and recipient.
            String sqlReportsText = String.Format(@"SELECT REPORT, REPORTDATE FROM REPORTS WHERE MESSAGEID={0} AND RECIPIENT={1} AND REPORTTYPE={2}", messageID, recpIndex, 1);

            using (DbCommand cmd = connection.CreateCommand())
            {
                cmd.CommandText = sqlReportsText;
                cmd.Transaction = transaction;
                // 100 and -1 mean not found. If several rows match, the last non-null value of
                // each column wins, and the two values may come from different rows.
                Byte report = 100;
                Int64 reportDate = -1;

                using (DbDataReader reportsReader = cmd.ExecuteReader())
                {
                    while (reportsReader.Read())
                    {
                        if (!reportsReader.IsDBNull(0))
                        {
                            report = reportsReader.GetByte(0);
                        }
                        if (!reportsReader.IsDBNull(1))
                        {
                            reportDate = reportsReader.GetInt64(1);
                        }
                    }
                }

                // Both a report code and a date are needed, so a NULL in either column leaves the
                // cells empty. Code 0 shows delivered; any other code, for example 3, shows not
                // delivered with (3) appended.
                if (report != 100 && reportDate != -1)
                {
                    if (report == 0)
                    {
                        _RecipientsDataGridView.Rows[rowIndex].Cells["RCODE"].Value = Resource.ItIsDeliveredText;
                    }
                    else
                    {
                        _RecipientsDataGridView.Rows[rowIndex].Cells["RCODE"].Value = String.Format("{0} ({1})", Resource.ItIsNotDeliveredText, report.ToString());
                    }

                    // The raw yyyyMMddHHmmss number is stored, and CellFormatting turns it into
                    // readable text when the cell is drawn.
                    _RecipientsDataGridView.Rows[rowIndex].Cells["RTR"].Value = reportDate;
                }
            }
        }

        /// <summary>
        /// Проверить наличие квитанции о чтении.
        /// </summary>
        /// <param name="connection">Подключение.</param>
        /// <param name="transaction">Транзакция.</param>
        /// <param name="rowIndex">Индекс строки в таблице для заполнения.</param>
        /// <param name="messageID">Идентификатор сообщения.</param>
        /// <param name="recpIndex">Получатель.</param>
        private void _FillReadingReport(DbConnection connection, DbTransaction transaction, Int32 rowIndex, Int64 messageID, Int64 recpIndex)
        {
            // This is the same lookup as _FillDeliveryReport but with report type 2, writing to
            // ERCODE and RTP. A nonzero code here shows not read without the code.
            String sqlReportsText = String.Format(@"SELECT REPORT, REPORTDATE FROM REPORTS WHERE MESSAGEID={0} AND RECIPIENT={1} AND REPORTTYPE={2}", messageID, recpIndex, 2);

            using (DbCommand cmd = connection.CreateCommand())
            {
                cmd.CommandText = sqlReportsText;
                cmd.Transaction = transaction;
                Byte report = 100;
                Int64 reportDate = -1;

                using (DbDataReader reportsReader = cmd.ExecuteReader())
                {
                    while (reportsReader.Read())
                    {
                        if (!reportsReader.IsDBNull(0))
                        {
                            report = reportsReader.GetByte(0);
                        }
                        if (!reportsReader.IsDBNull(1))
                        {
                            reportDate = reportsReader.GetInt64(1);
                        }
                    }
                }

                if (report != 100 && reportDate != -1)
                {
                    if (report == 0)
                    {
                        _RecipientsDataGridView.Rows[rowIndex].Cells["ERCODE"].Value = Resource.ItIsReadText;
                    }
                    else
                    {
                        _RecipientsDataGridView.Rows[rowIndex].Cells["ERCODE"].Value = Resource.ItIsNotReadText;
                    }

                    _RecipientsDataGridView.Rows[rowIndex].Cells["RTP"].Value = reportDate;
                }
            }
        }

        /// <summary>
        /// Заполнить получателя.
        /// </summary>
        /// <param name="connection">Подключение.</param>
        /// <param name="transaction">Транзакция.</param>
        /// <param name="messageID">Сообщение.</param>
        /// <param name="recpIndex">Получатель.</param>
        /// <param name="dir">Direction.</param>
        /// <param name="rowIndex">Индекс строки в таблице для заполнения.</param>
        private void _FillRecipient(DbConnection connection, DbTransaction transaction, Int64 messageID, Int64 recpIndex, String dir, Int32 rowIndex)
        {
            // The queue time is looked up by message and DIR, not by recipient. Single quotes in
            // dir are doubled so the value stays inside the SQL literal.
            String sqlQueueReportsText = String.Format(@"SELECT REPORTDATE FROM QUEUEREPORTS WHERE MESSAGEID={0} AND DIR LIKE '{1}'", messageID, dir.Replace("'", "''"));

            // -1 means no queue report was found. With several rows, the last non-null date wins.
            Int64 xt = -1;
            using (DbCommand cmd = connection.CreateCommand())
            {
                cmd.CommandText = sqlQueueReportsText;
                cmd.Transaction = transaction;
                using (DbDataReader reportsReader = cmd.ExecuteReader())
                {
                    while (reportsReader.Read())
                    {
                        if (!reportsReader.IsDBNull(0))
                        {
                            xt = reportsReader.GetInt64(0);
                        }
                    }
                }
            }

            String fullAddress = String.Empty;

            // The recipient ID keys the X400 table, and its FULLADDRESS becomes the shown address.
            // The address stays empty when no row matches.
            String sqlX400Text = String.Format(@"SELECT FULLADDRESS FROM X400 WHERE ID={0}", recpIndex);

            using (DbCommand cmd = connection.CreateCommand())
            {
                cmd.CommandText = sqlX400Text;
                cmd.Transaction = transaction;
                using (DbDataReader reportsReader = cmd.ExecuteReader())
                {
                    while (reportsReader.Read())
                    {
                        if (!reportsReader.IsDBNull(0))
                        {
                            fullAddress = reportsReader.GetString(0);
                        }
                    }
                }
            }

            _RecipientsDataGridView.Rows[rowIndex].Cells["FULLADDRESS"].Value = fullAddress;
            _RecipientsDataGridView.Rows[rowIndex].Cells["DIR"].Value = dir;

            // XT is written only when a queue date was found, so the cell stays blank rather than
            // showing -1.
            if (xt != -1)
            {
                _RecipientsDataGridView.Rows[rowIndex].Cells["XT"].Value = xt;
            }
        }

        /// <summary>
        /// Установить заголовок формы.
        /// </summary>
        /// <param name="messageIn">Сообщение IN.</param>
        private void _SetFormCaption(String messageIn)
        {
            /* устанавливаем заголовок формы */
            Text = String.Format("IN={0}", messageIn);
        }

        /// <summary>
        /// Обработчик нажатия кнопки ОК.
        /// </summary>
        /// <param name="sender">Отправитель сообщения.</param>
        /// <param name="e">Аргумент.</param>
        private void _OkButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Обработчик события клика на ячейку таблицы файлов.
        /// </summary>
        /// <param name="sender">Таблица.</param>
        /// <param name="e">Аргумент.</param>
        private void _FilesDataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // With no current cell, a click opens the layout dialog instead of editing.
            if (_FilesDataGridView.CurrentCell == null)
            {
                // _ShowConfigForm returns false only after it has saved a confirmed layout, so the
                // file is read back into the grid only in that case.
                if (!_ShowConfigForm(_FilesDataGridView, "TblFl.xml"))
                {
                    _SetInDataGridViewConfigValue(_FilesDataGridView, "TblFl.xml");
                }

                return;
            }

            // Entering edit mode lets the user select and copy cell text. EditingControlShowing
            // makes the editor read-only, so the values themselves cannot change.
            _FilesDataGridView.BeginEdit(true);
        }

        /// <summary>
        /// Обработчик события EditingControlShowing информационной таблицы файлов.
        /// </summary>
        /// <param name="sender">Таблица.</param>
        /// <param name="e">Аргумент.</param>
        private void _FilesDataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // Only TextBox editors are locked; the grid's text columns produce those.
            if (e.Control is TextBox)
            {
                ((TextBox)e.Control).ReadOnly = true;
            }

            // The form's menu, null unless the type is MSSQL, replaces the editor's own menu, so a
            // right-click inside an edited cell also offers unpacking.
            e.Control.ContextMenuStrip = _ContextMenuStrip;
        }

        /// <summary>
        /// Обработчик события клика по ячейке таблицы получателей.
        /// </summary>
        /// <param name="sender">Таблица.</param>
        /// <param name="e">Аргумент.</param>
        private void _RecipientsDataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Same rule as the files grid, using the recipients layout file.
            if (_RecipientsDataGridView.CurrentCell == null)
            {
                if (!_ShowConfigForm(_RecipientsDataGridView, "TblRcp.xml"))
                {
                    _SetInDataGridViewConfigValue(_RecipientsDataGridView, "TblRcp.xml");
                }

                return;
            }

            _RecipientsDataGridView.BeginEdit(true);
        }

        /// <summary>
        /// Обработчик события EditingControlShowing информационной таблицы получателей.
        /// </summary>
        /// <param name="sender">Таблица.</param>
        /// <param name="e">Аргумент.</param>
        private void _RecipientsDataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // The recipients editor gets no context menu, so unpacking is offered only from the
            // files grid.
            if (e.Control is TextBox)
            {
                ((TextBox)e.Control).ReadOnly = true;
            }
        }

        /// <summary>
        /// Обработчик события форматирования ячейки таблицы получателей.
        /// </summary>
        /// <param name="sender">Элемент.</param>
        /// <param name="e">Аргумент.</param>
        private void _RecipientsDataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            /* расчет даты для столбца XT */
            if (_RecipientsDataGridView.Columns[e.ColumnIndex].Name == "XT")
            {
                // XT, RTR and RTP hold yyyyMMddHHmmss numbers from the fill methods. Only the
                // drawn text changes, and the cell value stays the number.
                _ShortFormDateFormat(e);
            }

            /* расчет даты для столбца RTR */
            if (_RecipientsDataGridView.Columns[e.ColumnIndex].Name == "RTR")
            {
                _ShortFormDateFormat(e);
            }

            /* расчет даты для столбца RTP */
            if (_RecipientsDataGridView.Columns[e.ColumnIndex].Name == "RTP")
            {
                _ShortFormDateFormat(e);
            }
        }

        /// <summary>
        /// Кодирование даты в формат yyyy/MM/dd HH:mm:ss.
        /// </summary>
        /// <param name="formatting">Аргумент.</param>
        private void _ShortFormDateFormat(DataGridViewCellFormattingEventArgs formatting)
        {
            // A null value is left for the grid's default display.
            if (formatting.Value != null)
            {
                try
                {
                    /* 
                     * переопределяем формат 
                     * так как была получена
                     * строка вида yyyyMMddHHmmss
                     */
                    DateTime dt = DateTime.ParseExact(formatting.Value.ToString(), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                    String formattingValue = dt.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);

                    /* устанавливаем значение */
                    formatting.Value = formattingValue;
                    // FormattingApplied tells the grid the text is final, so it applies no
                    // formatting of its own.
                    formatting.FormattingApplied = true;
                }
                catch (FormatException)
                {
                    // Only a FormatException is caught here. The value, for example a number with
                    // fewer than fourteen digits, is then shown unformatted.
                    formatting.FormattingApplied = false;
                }
            }
        }

        /// <summary>
        /// Обработчик события форматирования ячейки таблицы файлов.
        /// </summary>
        /// <param name="sender">Таблица.</param>
        /// <param name="e">Аргумент события.</param>
        private void _FilesDataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            /* кодирование даты */
            if (_FilesDataGridView.Columns[e.ColumnIndex].Name == "FTIME")
            {
                // FTIME is read as a yyyyMMddHHmmss value, like the recipient date columns.
                _ShortFormDateFormat(e);
            }

            /* конвертация размера */
            if (_FilesDataGridView.Columns[e.ColumnIndex].Name == "FSIZE")
            {
                _ConvertSizeInText(e);
            }
        }

        /// <summary>
        /// Конвертация размера и вывод в text.
        /// </summary>
        /// <param name="formatting">Аргумент.</param>
        private void _ConvertSizeInText(DataGridViewCellFormattingEventArgs formatting)
        {
            if (formatting.Value != null)
            {
                try
                {
                    /*
                     * переопределяем формат 
                     * так как был получен размер 
                     * в виде целого числа
                     */
                    Int32 size = (Int32)formatting.Value;

                    // The cast needs FSIZE to arrive as a boxed Int32. Any other type throws, the
                    // exception is swallowed, and the raw value is shown.
                    String formattingValue = InformationSizeFormatter.ToString(size);

                    /* устанавливаем значение в байтах */
                    formatting.Value = formattingValue;
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Обработчик события клика на заголовок ячейки таблицы файлов.
        /// </summary>
        /// <param name="sender">Таблица.</param>
        /// <param name="e">Аргумент.</param>
        private void _FilesDataGridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Only a right-click on a header opens the layout dialog. True means the dialog was
            // cancelled, so nothing is reloaded.
            if (e.Button == MouseButtons.Right)
            {
                if (_ShowConfigForm(_FilesDataGridView, "TblFl.xml"))
                {
                    return;
                }

                _SetInDataGridViewConfigValue(_FilesDataGridView, "TblFl.xml");
            }
        }

        /// <summary>
        /// Обработчик события клика на заголовок ячейки таблицы получателей.
        /// </summary>
        /// <param name="sender">Таблица.</param>
        /// <param name="e">Аргумент.</param>
        private void _RecipientsDataGridView_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Same rule as the files header, using the recipients layout file.
            if (e.Button == MouseButtons.Right)
            {
                if (_ShowConfigForm(_RecipientsDataGridView, "TblRcp.xml"))
                {
                    return;
                }

                _SetInDataGridViewConfigValue(_RecipientsDataGridView, "TblRcp.xml");
            }
        }

        /// <summary>
        /// Показать конфиг-форму.
        /// </summary>
        /// <param name="dataGrid">Таблица.</param>
        /// <param name="fileName">Имя конфиг-файла.</param>
        /// <returns>true - показано окно, false - окно не было показано.</returns>
        private Boolean _ShowConfigForm(DataGridView dataGrid, String fileName)
        {
            /* формируем конфиг для столбцов */
            Columns tableColumns = new Columns();

            // The current layout of every column, visible or not, is captured so that the dialog
            // starts from what the grid shows now.
            List<Columns.Field> listField = new List<Columns.Field>();
            for (int i = 0; i < dataGrid.Columns.Count; ++i)
            {
                Columns.Field field = new Columns.Field();

                field.UniqNameField = dataGrid.Columns[i].Name;
                field.ColumnIndex = dataGrid.Columns[i].DisplayIndex;
                field.Name = dataGrid.Columns[i].HeaderText;
                field.Visible = dataGrid.Columns[i].Visible;
                field.Width = dataGrid.Columns[i].Width;

                listField.Add(field);
            }

            /* сортируем */
            listField.Sort();

            // The list has been put in Columns.Field's own sort order before being given to the
            // dialog as its starting layout.
            tableColumns.Fields = listField;
            using (ConfigColumnsForm configForm = new ConfigColumnsForm(tableColumns))
            {
                // Cancel writes nothing and returns true, which callers read as leave the grid
                // unchanged.
                if (configForm.ShowDialog() == DialogResult.Cancel)
                {
                    return true;
                }

                // The file beside the executable is overwritten with the dialog's edited
                // TableColumns. Returning false then tells callers to reload the file into the
                // grid.
                String configFilePath = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), fileName);
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(Columns));
                TextWriter tw = new StreamWriter(configFilePath);
                xmlSerializer.Serialize(tw, configForm.TableColumns);
                tw.Close();
            }

            return false;
        }

        /// <summary>
        /// Обработчик закрытия формы.
        /// </summary>
        /// <param name="sender">Отправитель сообщения.</param>
        /// <param name="e">Аргумент.</param>
        private void AdvancedDetailedForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            /* запоминаем размещение, ширину и высоту */
            // These values are saved on every close and restored in Load; a minimized form keeps
            // the bounds it is restored to.
            Rectangle bounds = WindowState == FormWindowState.Minimized ? RestoreBounds : Bounds;
            Properties.Settings.Default.AdvancedDetailedFormLocation = bounds.Location;

            Properties.Settings.Default.AdvancedDetailedFormWidth = bounds.Width;

            Properties.Settings.Default.AdvancedDetailedFormHeight = bounds.Height;

            // Save writes all settings, including an unpack folder chosen during this session.
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// Обработка клавиш.
        /// </summary>
        /// <param name="msg">Сообщение.</param>
        /// <param name="keyData">Нажатая клавиша.</param>
        /// <returns>true - обработано. false - не обработано.</returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Escape is handled here, before the focused control sees it, and closes the form.
            // Other keys go on to default processing.
            switch (keyData)
            {
                /* Esc */
                case Keys.Escape:
                    Close();
                    return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Обработчик события нажатия мыши на ячейку таблицы файлов.
        /// </summary>
        /// <param name="sender">Отправитель сообщения.</param>
        /// <param name="e">Аргумент.</param>
        private void _FilesDataGridView_CellMouseDown(object sender, DataGridViewCellMouseEventArgs e)
        {
            // -1 for the row or column means a header was hit, and headers are left to
            // ColumnHeaderMouseClick.
            if (e.RowIndex != -1 && e.ColumnIndex != -1)
            {
                if (e.Button == MouseButtons.Right)
                {
                    DataGridViewCell currentCell = ((DataGridView)sender).Rows[e.RowIndex].Cells[e.ColumnIndex];

                    // A right-click also makes the clicked cell current, just as a left-click
                    // would.
                    _FilesDataGridView.CurrentCell = currentCell;

                    // The cursor's screen position is converted to grid coordinates, because Show
                    // takes a point relative to the control passed to it.
                    Point mouseLocation = _FilesDataGridView.PointToClient(Cursor.Position);

                    /* показать контекстное меню */
                    if (_ContextMenuStrip != null)
                    {
                        _ContextMenuStrip.Show(_FilesDataGridView, mouseLocation);
                    }
                }
            }
        }

        /// <summary>
        /// Освободить все используемые ресурсы.
        /// </summary>
        /// <param name="disposing">истинно, если управляемый ресурс должен быть удален; иначе ложно.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds the designer-created components, and base.Dispose handles the
            // form's controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Код, автоматически созданный конструктором форм Windows

        /// <summary>
        /// Требуемый метод для поддержки конструктора — не изменяйте 
        /// содержимое этого метода с помощью редактора кода.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AdvancedDetailedForm));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this._FileDatabaseGroupBox = new System.Windows.Forms.GroupBox();
            this._FilesDataGridView = new System.Windows.Forms.DataGridView();
            this._DatabaseRecipientsGroupBox = new System.Windows.Forms.GroupBox();
            this._RecipientsDataGridView = new System.Windows.Forms.DataGridView();
            this.FULLADDRESS = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DIR = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.XT = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RT = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RCODE = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RTR = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ERCODE = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.RTP = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._SubjectLabel = new System.Windows.Forms.Label();
            this._SubjectTextBox = new System.Windows.Forms.TextBox();
            this._SenderAddressLabel = new System.Windows.Forms.Label();
            this._senderAddressTextBox = new System.Windows.Forms.TextBox();
            this._OkButton = new System.Windows.Forms.Button();
            this._MessageInLabel = new System.Windows.Forms.Label();
            this._MessageINTextBox = new System.Windows.Forms.TextBox();
            this._ReceiptByKnotLabel = new System.Windows.Forms.Label();
            this._ReceiptByKnotTextBox = new System.Windows.Forms.TextBox();
            this._TimeCreateMessageLabel = new System.Windows.Forms.Label();
            this._TimeCreateMessageTextBox = new System.Windows.Forms.TextBox();
            this._KnotSenderLabel = new System.Windows.Forms.Label();
            this._KnotSenderTextBox = new System.Windows.Forms.TextBox();
            this._PriorityLabel = new System.Windows.Forms.Label();
            this._PriorityTextBox = new System.Windows.Forms.TextBox();
            this._SizeMessageLabel = new System.Windows.Forms.Label();
            this._SizeMessageTextBox = new System.Windows.Forms.TextBox();
            this._NumberRecipientsLabel = new System.Windows.Forms.Label();
            this._NumberRecipientsTextBox = new System.Windows.Forms.TextBox();
            this._NumberOfAttachmentsLabel = new System.Windows.Forms.Label();
            this._NumberOfAttachmentsTextBox = new System.Windows.Forms.TextBox();
            this._ReceivedFromKnotLabel = new System.Windows.Forms.Label();
            this._ReceivedFromKnotTextBox = new System.Windows.Forms.TextBox();
            this._MessageTypeLabel = new System.Windows.Forms.Label();
            this._MessageTypeTextBox = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this._FileDatabaseGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._FilesDataGridView)).BeginInit();
            this._DatabaseRecipientsGroupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._RecipientsDataGridView)).BeginInit();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            resources.ApplyResources(this.splitContainer1.Panel1, "splitContainer1.Panel1");
            this.splitContainer1.Panel1.Controls.Add(this._FileDatabaseGroupBox);
            // 
            // splitContainer1.Panel2
            // 
            resources.ApplyResources(this.splitContainer1.Panel2, "splitContainer1.Panel2");
            this.splitContainer1.Panel2.Controls.Add(this._DatabaseRecipientsGroupBox);
            // 
            // _FileDatabaseGroupBox
            // 
            resources.ApplyResources(this._FileDatabaseGroupBox, "_FileDatabaseGroupBox");
            this._FileDatabaseGroupBox.Controls.Add(this._FilesDataGridView);
            this._FileDatabaseGroupBox.Name = "_FileDatabaseGroupBox";
            this._FileDatabaseGroupBox.TabStop = false;
            // 
            // _FilesDataGridView
            // 
            resources.ApplyResources(this._FilesDataGridView, "_FilesDataGridView");
            this._FilesDataGridView.AllowUserToAddRows = false;
            this._FilesDataGridView.AllowUserToDeleteRows = false;
            this._FilesDataGridView.AllowUserToResizeColumns = false;
            this._FilesDataGridView.AllowUserToResizeRows = false;
            this._FilesDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._FilesDataGridView.MultiSelect = false;
            this._FilesDataGridView.Name = "_FilesDataGridView";
            this._FilesDataGridView.RowHeadersVisible = false;
            this._FilesDataGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this._FilesDataGridView_CellClick);
            this._FilesDataGridView.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this._FilesDataGridView_CellFormatting);
            this._FilesDataGridView.CellMouseDown += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this._FilesDataGridView_CellMouseDown);
            this._FilesDataGridView.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this._FilesDataGridView_ColumnHeaderMouseClick);
            this._FilesDataGridView.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this._FilesDataGridView_EditingControlShowing);
            // 
            // _DatabaseRecipientsGroupBox
            // 
            resources.ApplyResources(this._DatabaseRecipientsGroupBox, "_DatabaseRecipientsGroupBox");
            this._DatabaseRecipientsGroupBox.Controls.Add(this._RecipientsDataGridView);
            this._DatabaseRecipientsGroupBox.Name = "_DatabaseRecipientsGroupBox";
            this._DatabaseRecipientsGroupBox.TabStop = false;
            // 
            // _RecipientsDataGridView
            // 
            resources.ApplyResources(this._RecipientsDataGridView, "_RecipientsDataGridView");
            this._RecipientsDataGridView.AllowUserToAddRows = false;
            this._RecipientsDataGridView.AllowUserToDeleteRows = false;
            this._RecipientsDataGridView.AllowUserToResizeColumns = false;
            this._RecipientsDataGridView.AllowUserToResizeRows = false;
            this._RecipientsDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._RecipientsDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.FULLADDRESS,
            this.DIR,
            this.XT,
            this.RT,
            this.RCODE,
            this.RTR,
            this.ERCODE,
            this.RTP});
            this._RecipientsDataGridView.Name = "_RecipientsDataGridView";
            this._RecipientsDataGridView.RowHeadersVisible = false;
            this._RecipientsDataGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this._RecipientsDataGridView_CellClick);
            this._RecipientsDataGridView.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this._RecipientsDataGridView_CellFormatting);
            this._RecipientsDataGridView.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this._RecipientsDataGridView_ColumnHeaderMouseClick);
            this._RecipientsDataGridView.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this._RecipientsDataGridView_EditingControlShowing);
            // 
            // FULLADDRESS
            // 
            resources.ApplyResources(this.FULLADDRESS, "FULLADDRESS");
            this.FULLADDRESS.Name = "FULLADDRESS";
            // 
            // DIR
            // 
            resources.ApplyResources(this.DIR, "DIR");
            this.DIR.Name = "DIR";
            // 
            // XT
            // 
            resources.ApplyResources(this.XT, "XT");
            this.XT.Name = "XT";
            // 
            // RT
            // 
            resources.ApplyResources(this.RT, "RT");
            this.RT.Name = "RT";
            // 
            // RCODE
            // 
            resources.ApplyResources(this.RCODE, "RCODE");
            this.RCODE.Name = "RCODE";
            // 
            // RTR
            // 
            resources.ApplyResources(this.RTR, "RTR");
            this.RTR.Name = "RTR";
            // 
            // ERCODE
            // 
            resources.ApplyResources(this.ERCODE, "ERCODE");
            this.ERCODE.Name = "ERCODE";
            // 
            // RTP
            // 
            resources.ApplyResources(this.RTP, "RTP");
            this.RTP.Name = "RTP";
            // 
            // _SubjectLabel
            // 
            resources.ApplyResources(this._SubjectLabel, "_SubjectLabel");
            this._SubjectLabel.Name = "_SubjectLabel";
            // 
            // _SubjectTextBox
            // 
            resources.ApplyResources(this._SubjectTextBox, "_SubjectTextBox");
            this._SubjectTextBox.Name = "_SubjectTextBox";
            this._SubjectTextBox.ReadOnly = true;
            // 
            // _SenderAddressLabel
            // 
            resources.ApplyResources(this._SenderAddressLabel, "_SenderAddressLabel");
            this._SenderAddressLabel.Name = "_SenderAddressLabel";
            // 
            // _senderAddressTextBox
            // 
            resources.ApplyResources(this._senderAddressTextBox, "_senderAddressTextBox");
            this._senderAddressTextBox.Name = "_senderAddressTextBox";
            this._senderAddressTextBox.ReadOnly = true;
            // 
            // _OkButton
            // 
            resources.ApplyResources(this._OkButton, "_OkButton");
            this._OkButton.Name = "_OkButton";
            this._OkButton.UseVisualStyleBackColor = true;
            this._OkButton.Click += new System.EventHandler(this._OkButton_Click);
            // 
            // _MessageInLabel
            // 
            resources.ApplyResources(this._MessageInLabel, "_MessageInLabel");
            this._MessageInLabel.Name = "_MessageInLabel";
            // 
            // _MessageINTextBox
            // 
            resources.ApplyResources(this._MessageINTextBox, "_MessageINTextBox");
            this._MessageINTextBox.Name = "_MessageINTextBox";
            this._MessageINTextBox.ReadOnly = true;
            // 
            // _ReceiptByKnotLabel
            // 
            resources.ApplyResources(this._ReceiptByKnotLabel, "_ReceiptByKnotLabel");
            this._ReceiptByKnotLabel.Name = "_ReceiptByKnotLabel";
            // 
            // _ReceiptByKnotTextBox
            // 
            resources.ApplyResources(this._ReceiptByKnotTextBox, "_ReceiptByKnotTextBox");
            this._ReceiptByKnotTextBox.Name = "_ReceiptByKnotTextBox";
            this._ReceiptByKnotTextBox.ReadOnly = true;
            // 
            // _TimeCreateMessageLabel
            // 
            resources.ApplyResources(this._TimeCreateMessageLabel, "_TimeCreateMessageLabel");
            this._TimeCreateMessageLabel.Name = "_TimeCreateMessageLabel";
            // 
            // _TimeCreateMessageTextBox
            // 
            resources.ApplyResources(this._TimeCreateMessageTextBox, "_TimeCreateMessageTextBox");
            this._TimeCreateMessageTextBox.Name = "_TimeCreateMessageTextBox";
            this._TimeCreateMessageTextBox.ReadOnly = true;
            // 
            // _KnotSenderLabel
            // 
            resources.ApplyResources(this._KnotSenderLabel, "_KnotSenderLabel");
            this._KnotSenderLabel.Name = "_KnotSenderLabel";
            // 
            // _KnotSenderTextBox
            // 
            resources.ApplyResources(this._KnotSenderTextBox, "_KnotSenderTextBox");
            this._KnotSenderTextBox.Name = "_KnotSenderTextBox";
            this._KnotSenderTextBox.ReadOnly = true;
            // 
            // _PriorityLabel
            // 
            resources.ApplyResources(this._PriorityLabel, "_PriorityLabel");
            this._PriorityLabel.Name = "_PriorityLabel";
            // 
            // _PriorityTextBox
            // 
            resources.ApplyResources(this._PriorityTextBox, "_PriorityTextBox");
            this._PriorityTextBox.Name = "_PriorityTextBox";
            this._PriorityTextBox.ReadOnly = true;
            // 
            // _SizeMessageLabel
            // 
            resources.ApplyResources(this._SizeMessageLabel, "_SizeMessageLabel");
            this._SizeMessageLabel.Name = "_SizeMessageLabel";
            // 
            // _SizeMessageTextBox
            // 
            resources.ApplyResources(this._SizeMessageTextBox, "_SizeMessageTextBox");
            this._SizeMessageTextBox.Name = "_SizeMessageTextBox";
            this._SizeMessageTextBox.ReadOnly = true;
            // 
            // _NumberRecipientsLabel
            // 
            resources.ApplyResources(this._NumberRecipientsLabel, "_NumberRecipientsLabel");
            this._NumberRecipientsLabel.Name = "_NumberRecipientsLabel";
            // 
            // _NumberRecipientsTextBox
            // 
            resources.ApplyResources(this._NumberRecipientsTextBox, "_NumberRecipientsTextBox");
            this._NumberRecipientsTextBox.Name = "_NumberRecipientsTextBox";
            this._NumberRecipientsTextBox.ReadOnly = true;
            // 
            // _NumberOfAttachmentsLabel
            // 
            resources.ApplyResources(this._NumberOfAttachmentsLabel, "_NumberOfAttachmentsLabel");
            this._NumberOfAttachmentsLabel.Name = "_NumberOfAttachmentsLabel";
            // 
            // _NumberOfAttachmentsTextBox
            // 
            resources.ApplyResources(this._NumberOfAttachmentsTextBox, "_NumberOfAttachmentsTextBox");
            this._NumberOfAttachmentsTextBox.Name = "_NumberOfAttachmentsTextBox";
            this._NumberOfAttachmentsTextBox.ReadOnly = true;
            // 
            // _ReceivedFromKnotLabel
            // 
            resources.ApplyResources(this._ReceivedFromKnotLabel, "_ReceivedFromKnotLabel");
            this._ReceivedFromKnotLabel.Name = "_ReceivedFromKnotLabel";
            // 
            // _ReceivedFromKnotTextBox
            // 
            resources.ApplyResources(this._ReceivedFromKnotTextBox, "_ReceivedFromKnotTextBox");
            this._ReceivedFromKnotTextBox.Name = "_ReceivedFromKnotTextBox";
            this._ReceivedFromKnotTextBox.ReadOnly = true;
            // 
            // _MessageTypeLabel
            // 
            resources.ApplyResources(this._MessageTypeLabel, "_MessageTypeLabel");
            this._MessageTypeLabel.Name = "_MessageTypeLabel";
            // 
            // _MessageTypeTextBox
            // 
            resources.ApplyResources(this._MessageTypeTextBox, "_MessageTypeTextBox");
            this._MessageTypeTextBox.Name = "_MessageTypeTextBox";
            this._MessageTypeTextBox.ReadOnly = true;
            // 
            // AdvancedDetailedForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._MessageTypeTextBox);
            this.Controls.Add(this._MessageTypeLabel);
            this.Controls.Add(this._ReceivedFromKnotTextBox);
            this.Controls.Add(this._ReceivedFromKnotLabel);
            this.Controls.Add(this._NumberOfAttachmentsTextBox);
            this.Controls.Add(this._NumberOfAttachmentsLabel);
            this.Controls.Add(this._NumberRecipientsTextBox);
            this.Controls.Add(this._NumberRecipientsLabel);
            this.Controls.Add(this._SizeMessageTextBox);
            this.Controls.Add(this._SizeMessageLabel);
            this.Controls.Add(this._PriorityTextBox);
            this.Controls.Add(this._PriorityLabel);
            this.Controls.Add(this._KnotSenderTextBox);
            this.Controls.Add(this._KnotSenderLabel);
            this.Controls.Add(this._TimeCreateMessageTextBox);
            this.Controls.Add(this._TimeCreateMessageLabel);
            this.Controls.Add(this._ReceiptByKnotTextBox);
            this.Controls.Add(this._ReceiptByKnotLabel);
            this.Controls.Add(this._MessageINTextBox);
            this.Controls.Add(this._MessageInLabel);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this._OkButton);
            this.Controls.Add(this._senderAddressTextBox);
            this.Controls.Add(this._SenderAddressLabel);
            this.Controls.Add(this._SubjectTextBox);
            this.Controls.Add(this._SubjectLabel);
            this.Name = "AdvancedDetailedForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.AdvancedDetailedForm_FormClosing);
            this.Load += new System.EventHandler(this.AdvancedDetailedForm_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this._FileDatabaseGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._FilesDataGridView)).EndInit();
            this._DatabaseRecipientsGroupBox.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._RecipientsDataGridView)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
