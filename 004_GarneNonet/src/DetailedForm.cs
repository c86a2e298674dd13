/*
 * Shows the details of one message row taken from a caller's grid: its subject and sender, the
 * files it was sent in, and one or more rows per recipient with direction, sent time and delivery
 * and reading reports read from the database. The Load handler opens one connection and
 * transaction and passes them to helper methods; each helper runs its own query and writes into a
 * given row of the recipients grid. Both grids take their column layout from XML files beside the
 * executable, which a configuration form opened from header clicks edits and saves, after which
 * the layout is read back. For MSSQL sources a context menu on the files grid unpacks the
 * message's package, found in a Be directory or pulled out of a zip in an Arc directory under an
 * install path read from the registry.
 */
#region Using

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Serialization;
using Ionic.Zip;
using Foss.FUIS;
using Foss.FUIS.ErrorUI;
using Microsoft.Win32;

#endregion Using

namespace GarneNo.net
{
	/// <summary>
	/// А это панелька с деталями.
	/// </summary>
	public class DetailedForm : Form
	{
		#region Fields

		/// <summary>
		/// Row from the caller's grid. Cells are read from it by column name: MESSAGEIN, TH,
		/// FULLADDRESS, ID, RT and IT. Every handler that uses it returns early when it is null.
		/// </summary>
		private DataGridViewRow _SelectedRow;
		private String _ConnectionString;
		/// <summary>
		/// Only created for MSSQL sources and null otherwise. Every use checks for null or
		/// tolerates it.
		/// </summary>
		private ContextMenuStrip _ContextMenuStrip;
		/// <summary>
		/// Chosen by the caller and passed to DataBaseFactory, together with the connection string,
		/// for every connection and adapter this form opens.
		/// </summary>
		private DataBaseType _DataBaseType;

		#endregion Fields

		#region Components

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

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
		/// <summary>
		/// Columns of the recipients grid, added in InitializeComponent. Their Name values are the
		/// keys the fill methods use to write cells and the keys the formatting handler uses to
		/// pick columns.
		/// </summary>
		private System.Windows.Forms.DataGridViewTextBoxColumn FULLADDRESS;
		private System.Windows.Forms.DataGridViewTextBoxColumn DIR;
		private System.Windows.Forms.DataGridViewTextBoxColumn XT;
		private System.Windows.Forms.DataGridViewTextBoxColumn RT;
		private System.Windows.Forms.DataGridViewTextBoxColumn RCODE;
		private System.Windows.Forms.DataGridViewTextBoxColumn RTR;
		private System.Windows.Forms.DataGridViewTextBoxColumn ERCODE;
		private System.Windows.Forms.DataGridViewTextBoxColumn RTP;

		#endregion Components

		#region Constructor

		/// <summary>
		/// А это панелька с деталями.
		/// </summary>
		public DetailedForm(DataGridViewRow selectedRow, String connectionString, DataBaseType type)
		{
			// Must run first, because the grids and controls it creates are used by the handlers
			// that the later lines and the Load event rely on.
			InitializeComponent();
			_SelectedRow = selectedRow;
			_ConnectionString = connectionString;
			_DataBaseType = type;

			if (type == DataBaseType.MSSQL)
			{
				_ContextMenuStrip = new ContextMenuStrip();
				_ContextMenuStrip.Items.Add(Resource.UnpackFPKText);
				_ContextMenuStrip.Items.Add(Resource.UnpackFilesFPKText);
				// Handlers are wired by position, so Items[0] is the package unpack and Items[1]
				// is the files unpack; changing the Add order swaps them.
				_ContextMenuStrip.Items[0].Click += new EventHandler(_UnpackFPKText_Click);
				_ContextMenuStrip.Items[1].Click += new EventHandler(_UnpackFilesFPKText_Click);
			}
		}

		#region Unpack FPK

		/// <summary>
		/// Unpacks the selected message's package into the configured unpack directory. Asks for
		/// that directory first if none is saved, then checks that the Be and Arc directories
		/// exist. It looks in Be for a file whose path contains the MESSAGEIN value and falls back
		/// to the Arc zip archives when Be has none. Any exception inside the wait-cursor block is
		/// shown through ExceptionForm rather than thrown.
		/// </summary>
		private void _UnpackFPKText_Click(Object sender, EventArgs e)
		{
			// Если не выставили каталог для распаковки, то запросим это у пользователя
			if (String.IsNullOrEmpty(Properties.Settings.Default.UnpackPath))
			{
				if (MessageBox.Show(Resource.NotSetDirectoryUnpackingQuestion, Resource.UnpackFPKText, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
					return;

				// _SetDefaultUnpackPath returns true when the folder dialog was cancelled, so true
				// here means stop.
				if (_SetDefaultUnpackPath() == true)
					return;
			}
			// Если не смогли найти каталоги FossMail32, то выходим
			if (_SearchFossMail32Folders(Resource.UnpackFPKText) == false)
				return;

			if (_SelectedRow == null)
				return;

			String fossmailPath;
			String messageIn;
			using (new SystemWaitCursor())
			{
				try
				{
					// Получим путь до папки FossMail32
					fossmailPath = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Foss\FossMail32", "InstallDir", null) as String;
					if (String.IsNullOrEmpty(fossmailPath))
						fossmailPath = @"C:\FossMail32";
					// Получим каталог Be
					String beDirPath = Path.Combine(fossmailPath, "Be");
					// Получим файл в котором данное письмо
					DataGridViewCell messageInCell = _SelectedRow.Cells["MESSAGEIN"];
					// Returning here still leaves the using block, so the wait cursor is restored.
					if (messageInCell == null)
						return;
					messageIn = (String)messageInCell.Value;
					// Создадим хэш-таблицу файлов
					Dictionary<String, Object> hashFiles = new Dictionary<String, Object>();
					// Получим файлы
					IEnumerable<String> files = Directory.EnumerateFiles(beDirPath);
					if (files != null)
					{
						// Keys are full paths as EnumerateFiles returns them. Because each path is
						// distinct, every value in this dictionary is null and only the keys are
						// used.
						foreach (String file in files)
							hashFiles[file] = null;
					}
					// Получим из коллекции ключей значения
					// В ней могут быть 2 FPK имени - Имя и вариант с .FPK на конце
					IEnumerable<KeyValuePair<String, Object>> existFPK = hashFiles.Where(fpk => fpk.Key.Contains(messageIn));
					// Count() runs the Where filter; only the first match is used later. For
					// example, with a MESSAGEIN of 123, the files Be\123 and Be\123.FPK both
					// match, and the one enumerated first wins.
					if ((existFPK == null) || (existFPK.Count() == 0))
					{
						// Поищем в архиве
						String fpkInArchive = _GetFPKPathInArchive(fossmailPath, messageIn);
						if (String.IsNullOrEmpty(fpkInArchive))
						{
							MessageBox.Show(Resource.CouldNotFindFPKText, Resource.UnpackFPKText, MessageBoxButtons.OK, MessageBoxIcon.Information);
							return;
						}
						else
						{
							// Распаковать
							FPK.FPKUnpack(fpkInArchive, messageIn, Properties.Settings.Default.UnpackPath);
							// The archive copy lives alone in a new temporary folder created by
							// _GetFPKPathInArchive, so the whole folder is deleted after
							// unpacking.
							Directory.Delete(Path.GetDirectoryName(fpkInArchive), true);
						}
					}
					else
					{
						// Распаковать
						FPK.FPKUnpack(existFPK.First().Key, messageIn, Properties.Settings.Default.UnpackPath);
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
		/// Same lookup sequence as _UnpackFPKText_Click, but calls FPK.FileUnpack, which takes the
		/// unpack directory and MESSAGEIN in the reverse order from FPKUnpack. It ends with the
		/// same completion message and the same error handling.
		/// </summary>
		private void _UnpackFilesFPKText_Click(Object sender, EventArgs e)
		{
			// Если не выставили каталог для распаковки, то запросим это у пользователя
			if (String.IsNullOrEmpty(Properties.Settings.Default.UnpackPath))
			{
				if (MessageBox.Show(Resource.NotSetDirectoryUnpackingQuestion, Resource.UnpackFilesFPKText, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
					return;

				// true means the user cancelled the folder dialog, so nothing is unpacked.
				if (_SetDefaultUnpackPath() == true)
					return;
			}
			// Если не смогли найти каталоги FossMail32, то выходим
			if (_SearchFossMail32Folders(Resource.UnpackFilesFPKText) == false)
				return;

			if (_SelectedRow == null)
				return;

			String fossmailPath;
			String messageIn;
			using (new SystemWaitCursor())
			{
				try
				{
					// Получим путь до папки FossMail32
					fossmailPath = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Foss\FossMail32", "InstallDir", null) as String;
					if (String.IsNullOrEmpty(fossmailPath))
						fossmailPath = @"C:\FossMail32";
					// Получим каталог Be
					String beDirPath = Path.Combine(fossmailPath, "Be");
					// Получим файл в котором данное письмо
					DataGridViewCell messageInCell = _SelectedRow.Cells["MESSAGEIN"];
					if (messageInCell == null)
						return;
					messageIn = (String)messageInCell.Value;
					// Создадим хэш-таблицу файлов
					Dictionary<String, Object> hashFiles = new Dictionary<String, Object>();
					// Получим файлы
					IEnumerable<String> files = Directory.EnumerateFiles(beDirPath);
					if (files != null)
					{
						foreach (String file in files)
							hashFiles[file] = null;
					}
					// Получим из коллекции ключей значения
					// В ней могут быть 2 FPK имени - Имя и вариант с .FPK на конце
					IEnumerable<KeyValuePair<String, Object>> existFPK = hashFiles.Where(fpk => fpk.Key.Contains(messageIn));
					if ((existFPK == null) || (existFPK.Count() == 0))
					{
						// Поищем в архиве
						String fpkInArchive = _GetFPKPathInArchive(fossmailPath, messageIn);
						if (String.IsNullOrEmpty(fpkInArchive))
						{
							MessageBox.Show(Resource.CouldNotFindFPKText, Resource.UnpackFPKText, MessageBoxButtons.OK, MessageBoxIcon.Information);
							return;
						}
						else
						{
							// Runs on the temporary copy extracted from the archive. The copy's
							// folder is removed right after the unpack.
							FPK.FileUnpack(fpkInArchive, Properties.Settings.Default.UnpackPath, messageIn);
							Directory.Delete(Path.GetDirectoryName(fpkInArchive), true);
						}
					}
					else
					{
						// Распаковать
						FPK.FileUnpack(existFPK.First().Key, Properties.Settings.Default.UnpackPath, messageIn);
					}
					MessageBox.Show(Resource.UnpackingCompletedText, Resource.UnpackFilesFPKText, MessageBoxButtons.OK, MessageBoxIcon.Information);
				}
				catch (Exception exc)
				{
					ExceptionForm.ShowException(exc, Resource.UnpackFilesFPKText);
				}
			}
		}

		/// <summary>
		/// Returns the path of a temporary copy of the first zip entry whose name contains
		/// messageIn, or an empty string when no archive holds one. The archive name pattern comes
		/// from characters 2 to 7 of the IT cell. For example, an IT value of AB123456XY gives
		/// 123456*.zip*. An IT value shorter than eight characters throws, and the calling
		/// handler's catch reports it. The caller owns the returned file and deletes its folder.
		/// </summary>
		private String _GetFPKPathInArchive(String fossMailPath, String messageIn)
		{
			// Создадим полный путь к каталогу Arc
			String arcDirPath = Path.Combine(fossMailPath, "Arc");
			// Получим файл в котором данное письмо
			DataGridViewCell itCell = _SelectedRow.Cells["IT"];
			if (itCell == null)
				return String.Empty;
			// The trailing asterisk after .zip also lets the pattern match names that continue
			// past the .zip extension.
			String arcfile = itCell.Value.ToString().Substring(2, 6) + "*.zip*";
			// Получим имена файлов
			String[] files = Directory.GetFiles(arcDirPath, arcfile);
			String fpkPath = String.Empty;
			if ((files != null) && (files.Length != 0))
			{
				foreach (String file in files)
				{
					// Each archive is opened in its own try, and the empty catch skips an archive
					// that cannot be opened or read, so the search goes on with the next file.
					try
					{
						using (ZipFile zf = new ZipFile(file))
						{
							Boolean foundEntry = false;
							// Проверим что в архиве нужный архив
							IEnumerable<String> selectEntries = zf.EntryFileNames.Where(x => x.Contains(messageIn));
							// Count() runs the Where filter over the entry names; any match sets
							// the flag.
							if ((selectEntries != null) && (selectEntries.Count() > 0))
								foundEntry = true;

							if (foundEntry == true)
							{
								// Распакуем только его
								// The first matched entry goes into a folder of its own, which the
								// caller deletes once it has unpacked the copy.
								String tempDirPath = Path.Combine(Environment.GetEnvironmentVariable("TEMP"), Guid.NewGuid().ToString());
								// A new GUID folder under TEMP keeps this copy apart from other
								// extractions and lets the caller delete the whole folder.
								Directory.CreateDirectory(tempDirPath);
								ZipEntry entry = zf[selectEntries.First()];
								// Only the entry's file name is kept, so any folder path stored
								// inside the zip is dropped.
								String entryPath = Path.Combine(tempDirPath, Path.GetFileName(entry.FileName));
								using (FileStream stream = File.Create(entryPath))
									entry.Extract(stream);
								fpkPath = entryPath;
								// Stops at the first archive that holds a match; later archives
								// are not opened.
								break;
							}
						}
					}
					catch
					{
					}
				}
			}

			return fpkPath;
		}

		/// <summary>
		/// Lets the user pick the unpack directory and saves it to the user settings. Returns true
		/// when the dialog is cancelled and false when a path was saved. The callers treat true as
		/// a reason to abort.
		/// </summary>
		private Boolean _SetDefaultUnpackPath()
		{
			using (FolderBrowserDialog fbd = new FolderBrowserDialog())
			{
				String saveDirectory = Properties.Settings.Default.UnpackPath;
				// When a directory is already saved, the dialog opens on it and its description
				// shows that directory.
				if (!String.IsNullOrEmpty(saveDirectory))
				{
					fbd.SelectedPath = saveDirectory;
					fbd.Description = String.Format(Resource.CatalogText, saveDirectory);
				}

				if (fbd.ShowDialog() == DialogResult.Cancel)
					return true;

				Properties.Settings.Default.UnpackPath = fbd.SelectedPath;
				Properties.Settings.Default.Save();
			}
			return false;
		}

		/// <summary>
		/// Checks that both the Be and Arc subdirectories exist under the install path. The path
		/// comes from the registry value InstallDir, or the fixed default when that value is
		/// missing or empty. On the first missing subdirectory it shows a message under the
		/// caller's caption and returns false.
		/// </summary>
		private Boolean _SearchFossMail32Folders(String caption)
		{
			String fossmailPath = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Foss\FossMail32", "InstallDir", null) as String;
			if (String.IsNullOrEmpty(fossmailPath))
				fossmailPath = @"C:\FossMail32";

			// Проверим что каталог Be существует
			if (!Directory.Exists(Path.Combine(fossmailPath, "Be")))
			{
				MessageBox.Show(String.Format(Resource.FolderBeNotExistText, fossmailPath), caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}
			// Проверим что каталог Arc существует
			if (!Directory.Exists(Path.Combine(fossmailPath, "Arc")))
			{
				MessageBox.Show(String.Format(Resource.FolderArcNotExistText, fossmailPath), caption, MessageBoxButtons.OK, MessageBoxIcon.Information);
				return false;
			}
			return true;
		}

		#endregion Unpack FPK

		#endregion Constructor

		#region Event Handlers

		/// <summary>
		/// Fills the form from the selected row and the database. Order matters: the form caption,
		/// subject and sender come first from the row; the files grid is bound next; then the
		/// status byte is read; finally the connection is opened and the recipients grid is built
		/// from the RECIPIENTS rows. A missing row or ID stops the load early, and the finally
		/// block closes the connection on every path.
		/// </summary>
		private void DetailedForm_Load(Object sender, EventArgs e)
		{
			// Settings that cannot be applied are ignored, leaving the designer's position and
			// size.
			try
			{
				// Восстановим позицию панельки
				Location = Properties.Settings.Default.DetailedFormLocation;
				// Восстановим размер панельки
				Width = Properties.Settings.Default.DetailedFormWidth;
				Height = Properties.Settings.Default.DetailedFormHeight;
			}
			catch
			{ }

			// Получим соединение для получения нужных значений
			DbConnection connection = DataBaseFactory.GetConnection(_DataBaseType, _ConnectionString);
			// The connection is created outside the try so that the finally block can close it. It
			// is opened only later, just before the recipients query.
			try
			{
				if (_SelectedRow == null)
					return;
				
				DataGridViewCell messageInCell = _SelectedRow.Cells["MESSAGEIN"];
				if (messageInCell != null)
				{
					String messageIn = (String)messageInCell.Value;
					_SetFormCaption(messageIn);
				}
				// Получим тему из сообщения.
				DataGridViewCell cellSubject = _SelectedRow.Cells["TH"];
				if ((cellSubject != null) && (!DBNull.Value.Equals(cellSubject.Value)))
					_SubjectTextBox.Text = (String)cellSubject.Value;
				// Получим адрес отправителя
				DataGridViewCell cellFulladdress = _SelectedRow.Cells["FULLADDRESS"];
				if (cellFulladdress != null)
					_senderAddressTextBox.Text = (String)cellFulladdress.Value;
				// Получим индекс в БД
				DataGridViewCell cellIndex = _SelectedRow.Cells["ID"];
				// -1 marks a missing ID. The cast unboxes, so the ID cell must hold an Int64.
				Int64 messageID = -1;
				if (cellIndex != null)
					messageID = (Int64)cellIndex.Value;

				// Если нет индекса, значит дальше нам нет смысла разбираться.
				if (messageID == -1L)
					return;
				// Получим файлы в которых оно было отправлено.
				String sqlSelectFileList = String.Format("SELECT FILENAME, FSIZE, FTIME " +
															"FROM FILELIST " +
															"WHERE MESSAGEID={0}", messageID);
				DbDataAdapter dataAdapterFileList = DataBaseFactory.GetDataAdapter(_DataBaseType, _ConnectionString, sqlSelectFileList);
				DataTable dataTableFileList = new DataTable();
				// The invariant locale keeps the filled table independent of the user's regional
				// settings.
				dataTableFileList.Locale = CultureInfo.InvariantCulture;
				dataAdapterFileList.Fill(dataTableFileList);
				_FilesDataGridView.DataSource = dataTableFileList;
				// Sizes columns to content first. The FILENAME width that follows, and the saved
				// layout applied after it, then override these sizes.
				_FilesDataGridView.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
				// Настроим визуальное отображение грида
				if (_FilesDataGridView.Columns["FILENAME"] != null)
				{
					_FilesDataGridView.Columns["FILENAME"].HeaderText = Resource.FileNameText;
					_FilesDataGridView.Columns["FILENAME"].Width = 255;
				}
				if (_FilesDataGridView.Columns["FSIZE"] != null)
					_FilesDataGridView.Columns["FSIZE"].HeaderText = Resource.FileSizeText;
				if (_FilesDataGridView.Columns["FTIME"] != null)
					_FilesDataGridView.Columns["FTIME"].HeaderText = Resource.FileTimeCreationText;
				// Если есть сохранение - восстановим
				_SetInDataGridViewConfigValue(_FilesDataGridView, "TblFl.xml");
				// Дополнительная информация.
				// Получим статус отправки
				Byte status = 0x00;
				DataGridViewCell cellStatus = _SelectedRow.Cells["RT"];
				// RT may be stored as a signed or an unsigned byte. An unboxing cast as Byte fails
				// for a boxed SByte, so the catch unboxes it as SByte and converts it. For
				// example, SByte -1 becomes status 255, which matches no case of the switch below.
				// Any other stored type throws from the catch and ends up in the outer handler.
				if ((cellStatus != null) && (!DBNull.Value.Equals(cellStatus.Value)))
				{
					try
					{
						status = (Byte)cellStatus.Value;
					}
					catch
					{
						status = (Byte)(SByte)cellStatus.Value;
					}
				}
				// Теперь получим получателей
				connection.Open();
				// One transaction is shared by this reader and by every query in the fill methods,
				// each of which sets command.Transaction to it.
				DbTransaction dbTransaction = connection.BeginTransaction();
				String sqlSelectRecipients = String.Format("SELECT RECIPIENT, DIR " +
					"FROM RECIPIENTS " +
					"WHERE MESSAGEID={0}", messageID);
				// Соберем всех получателей
				Dictionary<Int64, String[]> recipientsCollection = new Dictionary<Int64, String[]>();
				using (DbCommand command = connection.CreateCommand())
				{
					command.CommandText = sqlSelectRecipients;
					command.Transaction = dbTransaction;
					using (DbDataReader reader = command.ExecuteReader())
					while (reader.Read())
					{
						// -1 marks a NULL RECIPIENT, and such rows are skipped. A NULL DIR is kept
						// as an empty string.
						Int64 recpIndex = -1;
						String dir = String.Empty;
						if (!reader.IsDBNull(0))
							recpIndex = reader.GetInt64(0);
							
						if (!reader.IsDBNull(1))
							dir = reader.GetString(1);
						
						if (recpIndex != -1)
						{
							String[] arrayDir;
							// Groups rows by recipient id. For example, rows (7, A) and (7, B)
							// give 7 → [A, B]. The array is rebuilt for each extra direction.
							if (recipientsCollection.TryGetValue(recpIndex, out arrayDir))
							{
								List<String> dirs = new List<String>();
								dirs.AddRange(arrayDir);
								dirs.Add(dir);
								recipientsCollection[recpIndex] = dirs.ToArray();
							}
							else
								recipientsCollection[recpIndex] = new String[]{ dir };
						}
					}
				}
				// Each recipient gets one grid row per direction. Its status and report cells go
				// only on the first of those rows, whose number is kept in index.
				if (recipientsCollection.Count > 0)
				{
					foreach (KeyValuePair<Int64, String[]> item in recipientsCollection)
					{
						// Добавим строчку
						Int32 index = _RecipientsDataGridView.Rows.Add();

						// Теперь в цикле запупним колум. Получаем точные прямые адреса, так сказать.
						// Заполняем грид.
						// Будем полагать, что одного адреса получателя в каталогах направления
						// две комбинации быть не может.
						Int32 index2 = index;
						for (Int32 i = 0; i < item.Value.Length; i++)
						{
							_FillRecipient(connection, dbTransaction, messageID, item.Key, item.Value[i], index2);
							// A new row is added only between directions, so a recipient with n
							// directions ends up with exactly n rows.
							if (i != item.Value.Length - 1)
								index2 = _RecipientsDataGridView.Rows.Add();
						}

						// A status with no case here, anything other than 0 to 3, leaves the RT
						// and report cells of the row empty.
						switch (status)
						{
							case 0x00: // Не запрашивать
								_RecipientsDataGridView.Rows[index].Cells["RT"].Value = Resource.DidNotInquiredText;
								_FillDeliveryReport(connection, dbTransaction, index, messageID, item.Key);
								break;
							case 0x01: // Доставка
								_RecipientsDataGridView.Rows[index].Cells["RT"].Value = Resource.DeliveryText;
								_FillDeliveryReport(connection, dbTransaction, index, messageID, item.Key);
								break;
							case 0x02: // Чтение
								_RecipientsDataGridView.Rows[index].Cells["RT"].Value = Resource.ReadingText;
								_FillReadingReport(connection, dbTransaction, index, messageID, item.Key);
								break;
							case 0x03: // Доставка и чтение
								_RecipientsDataGridView.Rows[index].Cells["RT"].Value = Resource.DeliveryReadingText;
								_FillDeliveryReport(connection, dbTransaction, index, messageID, item.Key);
								_FillReadingReport(connection, dbTransaction, index, messageID, item.Key);
								break;
						}
					}
				}
				
				_RecipientsDataGridView.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
				// Если есть сохранение - восстановим
				_SetInDataGridViewConfigValue(_RecipientsDataGridView, "TblRcp.xml");
			}
			catch (Exception exc)
			{
				// Any failure while loading is shown, and the rest of the form stays as far as it
				// was filled.
				ExceptionForm.ShowException(exc);
			}
			finally
			{
				connection.Close();
			}
		}

		// Выставляет отображение дата-грида из конфигурации.
		private void _SetInDataGridViewConfigValue(DataGridView dataGrid, String fileName)
		{
			// Создадим полный путь
			String fullPathConfigFileName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), fileName);
			// Запустим сериализатор и пытаемся получить конфигурацию колонок
			Columns tableColumns = null;
			// A missing file or one that cannot be deserialized leaves tableColumns null, so the
			// grid keeps its current layout.
			try
			{
				if (File.Exists(fullPathConfigFileName))
				{
					using (FileStream fileStream = File.OpenRead(fullPathConfigFileName))
					{
						XmlSerializer deserializer = new XmlSerializer(typeof(Columns));
						tableColumns = (Columns)deserializer.Deserialize(fileStream);
					}
				}
			}
			catch
			{ }
			// Если все таки получилось - выставим конфигурацию для таблицы.
			if ((tableColumns != null) && (tableColumns.Fields != null) && (tableColumns.Fields.Count != 0))
			{
				foreach (Columns.Field clmn in tableColumns.Fields)
				{
					// Saved fields that name no column in this grid are skipped, and grid columns
					// without a saved field are left unchanged.
					if (dataGrid.Columns[clmn.UniqNameField] != null)
					{
						dataGrid.Columns[clmn.UniqNameField].HeaderText = clmn.Name;
						dataGrid.Columns[clmn.UniqNameField].DisplayIndex = clmn.ColumnIndex;
						dataGrid.Columns[clmn.UniqNameField].Width = clmn.Width;
						dataGrid.Columns[clmn.UniqNameField].Visible = clmn.Visible;
					}
				}
			}
		}

		// Заполняем отчеты о доставке
		private void _FillDeliveryReport(DbConnection connection, DbTransaction transaction, Int32 rowIndex, Int64 messageID, Int64 recpIndex)
		{
			// Reads reports of type 1 for one recipient of the message and writes the RCODE and
			// RTR cells of the given row.
			String sqlSelectReports = String.Format("SELECT REPORT, REPORTDATE " +
			                                        "FROM REPORTS " +
			                                        "WHERE MESSAGEID={0} AND RECIPIENT={1} AND REPORTTYPE={2}", messageID, recpIndex, 1);

			using (DbCommand command = connection.CreateCommand())
			{
				command.CommandText = sqlSelectReports;
				command.Transaction = transaction;
				// 100 and -1 are markers for no value read. When several rows match, the last
				// non-NULL values read win.
				Byte report = 100;
				Int64 reportDateTime = -1;
				using (DbDataReader reader = command.ExecuteReader())
				while (reader.Read())
				{
					// Причина входа в обработчик
					if (!reader.IsDBNull(0))
						report = reader.GetByte(0);
					// Дата события
					if (!reader.IsDBNull(1))
						reportDateTime = reader.GetInt64(1);
				}

				// Both a report code and a date must have been read. Code 0 shows the delivered
				// text; any other code shows the not-delivered text with the code in brackets, for
				// example "(3)".
				if ((report != 100) && (reportDateTime != -1))
				{
					if (report == 0)
						_RecipientsDataGridView.Rows[rowIndex].Cells["RCODE"].Value = Resource.ItIsDeliveredText;
					else
						_RecipientsDataGridView.Rows[rowIndex].Cells["RCODE"].Value = String.Format("{0} ({1})", Resource.ItIsNotDeliveredText,
						                                                                            		report.ToString());
					_RecipientsDataGridView.Rows[rowIndex].Cells["RTR"].Value = reportDateTime;
				}
			}
		}

		// Заполняем отчеты о чтении
		private void _FillReadingReport(DbConnection connection, DbTransaction transaction, Int32 rowIndex, Int64 messageID, Int64 recpIndex)
		{
			// Reads reports of type 2 for one recipient and writes the ERCODE and RTP cells of the
			// given row. It uses the same 100 and -1 markers as _FillDeliveryReport.
			String sqlSelectReports = String.Format("SELECT REPORT, REPORTDATE " +
			                                        "FROM REPORTS " +
			                                        "WHERE MESSAGEID={0} AND RECIPIENT={1} AND REPORTTYPE={2}", messageID, recpIndex, 2);

			using (DbCommand command = connection.CreateCommand())
			{
				command.CommandText = sqlSelectReports;
				command.Transaction = transaction;
				Byte report = 100;
				Int64 reportDateTime = -1;
				using (DbDataReader reader = command.ExecuteReader())
				while (reader.Read())
				{
					// Причина входа в обработчик
					if (!reader.IsDBNull(0))
						report = reader.GetByte(0);
					// Дата события
					if (!reader.IsDBNull(1))
						reportDateTime = reader.GetInt64(1);
				}

				if ((report != 100) && (reportDateTime != -1))
				{
					// Unlike the delivery report, a nonzero code is not shown; every nonzero code
					// gives the same not-read text.
					if (report == 0)
						_RecipientsDataGridView.Rows[rowIndex].Cells["ERCODE"].Value = Resource.ItIsReadText;
					else
						_RecipientsDataGridView.Rows[rowIndex].Cells["ERCODE"].Value = Resource.ItIsNotReadText;
					_RecipientsDataGridView.Rows[rowIndex].Cells["RTP"].Value = reportDateTime;
				}
			}
		}

		// Заполняет информацию о получателе
		private void _FillRecipient(DbConnection connection, DbTransaction transaction, Int64 messageID, Int64 recpIndex, String dir, Int32 rowIndex)
		{
			// Плюс получим еще кое-что
			// Дата отправки
			String sqlSelectSentDate = String.Format("SELECT REPORTDATE " +
			                                         "FROM QUEUEREPORTS " +
			                                         "WHERE MESSAGEID={0} AND DIR LIKE @dir", messageID);
			// Stays -1 when no non-NULL REPORTDATE row matches, and the XT cell is then left
			// empty. When several rows match, the last one read wins.
			Int64 dateTimeSent = -1;
			using (DbCommand command = connection.CreateCommand())
			{
				command.CommandText = sqlSelectSentDate;
				command.Transaction = transaction;
				DbParameter dirParameter = command.CreateParameter();
				dirParameter.ParameterName = "@dir";
				// The direction is passed as a parameter and not formatted into the SQL text, so
				// it is matched through LIKE.
				dirParameter.Value = (Object)dir ?? DBNull.Value;
				command.Parameters.Add(dirParameter);
				using (DbDataReader reader = command.ExecuteReader())
				while (reader.Read())
				{
					if (!reader.IsDBNull(0))
						dateTimeSent = reader.GetInt64(0);
				}
			}
			// FULLADDRESS
			String fulladdress = String.Empty;
			// Looks up the recipient's address by its id. An id with no row, or a NULL address,
			// leaves an empty string in FULLADDRESS.
			String sqlSelectFulladdress = String.Format("SELECT FULLADDRESS " +
			                                             "FROM X400 " +
			                                             "WHERE ID={0}", recpIndex);
			using (DbCommand command = connection.CreateCommand())
			{
				command.CommandText = sqlSelectFulladdress;
				command.Transaction = transaction;
				using (DbDataReader reader = command.ExecuteReader())
				while (reader.Read())
				{
					if (!reader.IsDBNull(0))
						fulladdress = reader.GetString(0);
				}
			}
			
			// Присвоим значения
			_RecipientsDataGridView.Rows[rowIndex].Cells["FULLADDRESS"].Value = fulladdress;
			_RecipientsDataGridView.Rows[rowIndex].Cells["DIR"].Value = dir;
			if (dateTimeSent != -1)
				_RecipientsDataGridView.Rows[rowIndex].Cells["XT"].Value = dateTimeSent;
		}
		
		// Устанавливает название формы.
		private void _SetFormCaption(String messageIn)
		{
			Text = String.Format("IN={0}", messageIn);
		}

		private void _OkButton_Click(Object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// A null CurrentCell is handled as a header click. If the configuration form was not
		/// cancelled (false), the layout just saved is read back into the grid.
		/// </summary>
		private void _FilesDataGridView_CellClick(Object sender, DataGridViewCellEventArgs e)
		{
			// Если кликают в хедер
			if (_FilesDataGridView.CurrentCell == null)
			{
				if (_ShowConfigForm(_FilesDataGridView, "TblFl.xml") == false)
					_SetInDataGridViewConfigValue(_FilesDataGridView, "TblFl.xml");
				return;
			}
			// Enters edit mode so that the text can be selected and copied. EditingControlShowing
			// makes the editing box read-only.
			_FilesDataGridView.BeginEdit(true);
		}

        private void _FilesDataGridView_EditingControlShowing(Object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (e.Control is TextBox)
                ((TextBox)e.Control).ReadOnly = true;

            // Attaches the unpack menu to the editing box as well, so a right-click while editing
            // shows it. For non-MSSQL sources this assigns null.
            e.Control.ContextMenuStrip = _ContextMenuStrip;
        }

		private void _RecipientsDataGridView_CellClick(Object sender, DataGridViewCellEventArgs e)
		{
			// Если кликают в хедер
			if (_RecipientsDataGridView.CurrentCell == null)
			{
				if (_ShowConfigForm(_RecipientsDataGridView, "TblRcp.xml") == false)
					_SetInDataGridViewConfigValue(_RecipientsDataGridView, "TblRcp.xml");
				return;
			}
			_RecipientsDataGridView.BeginEdit(true);
		}

		private void _RecipientsDataGridView_EditingControlShowing(Object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			if (e.Control is TextBox)
				((TextBox)e.Control).ReadOnly = true;
		}

		/// <summary>
		/// XT, RTR and RTP hold numeric timestamps written by the fill methods and are shown
		/// through _ShortFormDateFormat.
		/// </summary>
		private void _RecipientsDataGridView_CellFormatting(Object sender, DataGridViewCellFormattingEventArgs e)
		{
			if (_RecipientsDataGridView.Columns[e.ColumnIndex].Name == "XT")
				_ShortFormDateFormat(e);
			if (_RecipientsDataGridView.Columns[e.ColumnIndex].Name == "RTR")
				_ShortFormDateFormat(e);
			if (_RecipientsDataGridView.Columns[e.ColumnIndex].Name == "RTP")
				_ShortFormDateFormat(e);
		}

		/// <summary>
		/// Reformats a 14-digit value laid out as year, month, day, hour, minute and second into
		/// year/month/day hour:minute:second, using the invariant culture. A value in any other
		/// layout keeps its raw text, because FormattingApplied is false. Null values are left
		/// alone.
		/// </summary>
		private void _ShortFormDateFormat(DataGridViewCellFormattingEventArgs formatting)
		{
			if (formatting.Value != null)
			{
				try
				{
					DateTime dateTime = DateTime.ParseExact(formatting.Value.ToString(), @"yyyyMMddHHmmss", CultureInfo.InvariantCulture);
					formatting.Value = dateTime.ToString("yyyy/MM/dd HH:mm:ss", CultureInfo.InvariantCulture);
					formatting.FormattingApplied = true;
				}
				catch (FormatException)
				{
					formatting.FormattingApplied = false;
				}
			}
		}

		// Файлы.
		private void _FilesDataGridView_CellFormatting(Object sender, DataGridViewCellFormattingEventArgs e)
		{
			if (_FilesDataGridView.Columns[e.ColumnIndex].Name == "FTIME")
				_ShortFormDateFormat(e);
			if (_FilesDataGridView.Columns[e.ColumnIndex].Name == "FSIZE")
				_ConvertSizeInText(e);
		}

		/// <summary>
		/// The cast unboxes, so only an Int32 size is converted. Any other type, or a failure in
		/// the formatter, keeps the raw value.
		/// </summary>
		private void _ConvertSizeInText(DataGridViewCellFormattingEventArgs formatting)
		{
			if (formatting.Value != null)
			{
				try
				{
					Int32 value = (Int32)formatting.Value;
					formatting.Value = InformationSizeFormatter.ToString(value);
				}
				catch
				{ }
			}
		}

		/// <summary>
		/// A right-click on a header opens the configuration form. After a save (false), the saved
		/// layout is applied to the grid.
		/// </summary>
		private void _FilesDataGridView_ColumnHeaderMouseClick(Object sender, DataGridViewCellMouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				// Засунем все в панельку, есть ли конфигурация. И открыть форму.
				if (_ShowConfigForm(_FilesDataGridView, "TblFl.xml"))
					return;
				// Если нажали "Восст.", то восстановить конфигурацию
				_SetInDataGridViewConfigValue(_FilesDataGridView, "TblFl.xml");
			}
		}

		private void _RecipientsDataGridView_ColumnHeaderMouseClick(Object sender, DataGridViewCellMouseEventArgs e)
		{
			if (e.Button == MouseButtons.Right)
			{
				// Засунем все в панельку, есть ли конфигурация. И открыть форму.
				if (_ShowConfigForm(_RecipientsDataGridView, "TblRcp.xml"))
					return;
				// Если нажали "Восст.", то восстановить конфигурацию
				_SetInDataGridViewConfigValue(_RecipientsDataGridView, "TblRcp.xml");
			}
		}

		// Показывает форму конфигурации. Возвращает true если была нажата кнопка отмены
		// так чтобы выставить конфигурацию.
		private Boolean _ShowConfigForm(DataGridView dataGrid, String fileName)
		{
			// Takes a snapshot of every column's name, display position, header, visibility and
			// width. This snapshot is what the configuration form starts from.
			Columns tableColumns = new Columns();
			List<Columns.Field> fields = new List<Columns.Field>();
			for (Int32 i = 0; i < dataGrid.Columns.Count; i++)
			{
				Columns.Field field = new Columns.Field();
				field.UniqNameField = dataGrid.Columns[i].Name;
				field.ColumnIndex = dataGrid.Columns[i].DisplayIndex;
				field.Name = dataGrid.Columns[i].HeaderText;
				field.Visible = dataGrid.Columns[i].Visible;
				field.Width = dataGrid.Columns[i].Width;
				fields.Add(field);
			}
			// Сортнем список
			fields.Sort();
			tableColumns.Fields = fields;

			// Покажем форму конфигурации
			using (ConfigColumnsForm columnsForm = new ConfigColumnsForm(tableColumns))
			{
				// A cancel writes nothing and returns true, so the callers skip reapplying the
				// layout.
				if (columnsForm.ShowDialog() == DialogResult.Cancel)
					return true;

				// Получим полный путь к файлу
				String fullPathConfigFileName = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), fileName);
				// Запишем в файл
				XmlSerializer serializer = new XmlSerializer(typeof(Columns));
				// Writes the form's edited columns next to the executable under fileName. The
				// callers then reload the layout from this file through
				// _SetInDataGridViewConfigValue.
				TextWriter writer = new StreamWriter(fullPathConfigFileName);
				serializer.Serialize(writer, columnsForm.TableColumns);
				writer.Close();
			}
			return false;
		}

		// Происходит перед закрытием формы. Запомним позицию и размер в конфигураторе
		private void DetailedForm_FormClosing(Object sender, FormClosingEventArgs e)
		{
			// Сохраним позицию: for a minimized form, the one it is restored to
			Rectangle bounds = WindowState == FormWindowState.Minimized ? RestoreBounds : Bounds;
			// Each value saved here is read back in DetailedForm_Load the next time the form
			// opens.
			Properties.Settings.Default.DetailedFormLocation = bounds.Location;
			// Сохраним размер панельки
			Properties.Settings.Default.DetailedFormWidth = bounds.Width;
			// Сохраним размер панельки
			Properties.Settings.Default.DetailedFormHeight = bounds.Height;

			Properties.Settings.Default.Save();
		}

		// Обработка события закрытия окна по кнопке Esc
		protected override Boolean ProcessCmdKey(ref Message msg, Keys keyData)
		{
			// Closing on Esc and returning true marks the key as handled, so the base class does
			// not process it too. All other keys go to the base class.
			if (keyData == Keys.Escape)
			{
				Close();
				return true;
			}

			return base.ProcessCmdKey(ref msg, keyData);
		}

		private void _FilesDataGridView_CellMouseDown(Object sender, DataGridViewCellMouseEventArgs e)
		{
			// Only a right-click on a data cell selects that cell and shows the unpack menu at the
			// mouse position. Header clicks, which have index -1, are ignored here.
			if ((e.RowIndex != -1) && (e.ColumnIndex != -1) && (e.Button == MouseButtons.Right))
			{
				DataGridViewCell cell = (sender as DataGridView).Rows[e.RowIndex].Cells[e.ColumnIndex];
				this._FilesDataGridView.CurrentCell = cell;
				Point mousePosition = this._FilesDataGridView.PointToClient(Cursor.Position);
				// The menu exists only for MSSQL sources, so for other sources a right-click just
				// moves the current cell.
				if (this._ContextMenuStrip != null)
				this._ContextMenuStrip.Show(this._FilesDataGridView, mousePosition);
			}
		}

		#endregion Event Handlers

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(Boolean disposing)
		{
			// components is disposed only when disposing is true.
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DetailedForm));
			this.splitContainer1 = new System.Windows.Forms.SplitContainer();
			this._FileDatabaseGroupBox = new System.Windows.Forms.GroupBox();
			this._FilesDataGridView = new System.Windows.Forms.DataGridView();
			this._DatabaseRecipientsGroupBox = new System.Windows.Forms.GroupBox();
			this._RecipientsDataGridView = new System.Windows.Forms.DataGridView();
			this._SubjectLabel = new System.Windows.Forms.Label();
			this._SubjectTextBox = new System.Windows.Forms.TextBox();
			this._SenderAddressLabel = new System.Windows.Forms.Label();
			this._senderAddressTextBox = new System.Windows.Forms.TextBox();
			this._OkButton = new System.Windows.Forms.Button();
			this.FULLADDRESS = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.DIR = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.XT = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.RT = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.RCODE = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.RTR = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ERCODE = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.RTP = new System.Windows.Forms.DataGridViewTextBoxColumn();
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
			this.splitContainer1.Panel1.Controls.Add(this._FileDatabaseGroupBox);
			// 
			// splitContainer1.Panel2
			// 
			this.splitContainer1.Panel2.Controls.Add(this._DatabaseRecipientsGroupBox);
			// 
			// _FileDatabaseGroupBox
			// 
			this._FileDatabaseGroupBox.Controls.Add(this._FilesDataGridView);
			resources.ApplyResources(this._FileDatabaseGroupBox, "_FileDatabaseGroupBox");
			this._FileDatabaseGroupBox.Name = "_FileDatabaseGroupBox";
			this._FileDatabaseGroupBox.TabStop = false;
			// 
			// _FilesDataGridView
			// 
			this._FilesDataGridView.AllowUserToAddRows = false;
			this._FilesDataGridView.AllowUserToDeleteRows = false;
			this._FilesDataGridView.AllowUserToResizeColumns = false;
			this._FilesDataGridView.AllowUserToResizeRows = false;
			this._FilesDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			resources.ApplyResources(this._FilesDataGridView, "_FilesDataGridView");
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
			this._DatabaseRecipientsGroupBox.Controls.Add(this._RecipientsDataGridView);
			resources.ApplyResources(this._DatabaseRecipientsGroupBox, "_DatabaseRecipientsGroupBox");
			this._DatabaseRecipientsGroupBox.Name = "_DatabaseRecipientsGroupBox";
			this._DatabaseRecipientsGroupBox.TabStop = false;
			// 
			// _RecipientsDataGridView
			// 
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
			resources.ApplyResources(this._RecipientsDataGridView, "_RecipientsDataGridView");
			this._RecipientsDataGridView.Name = "_RecipientsDataGridView";
			this._RecipientsDataGridView.RowHeadersVisible = false;
			this._RecipientsDataGridView.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this._RecipientsDataGridView_CellClick);
			this._RecipientsDataGridView.CellFormatting += new System.Windows.Forms.DataGridViewCellFormattingEventHandler(this._RecipientsDataGridView_CellFormatting);
			this._RecipientsDataGridView.ColumnHeaderMouseClick += new System.Windows.Forms.DataGridViewCellMouseEventHandler(this._RecipientsDataGridView_ColumnHeaderMouseClick);
			this._RecipientsDataGridView.EditingControlShowing += new System.Windows.Forms.DataGridViewEditingControlShowingEventHandler(this._RecipientsDataGridView_EditingControlShowing);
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
			// DetailedForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.splitContainer1);
			this.Controls.Add(this._OkButton);
			this.Controls.Add(this._senderAddressTextBox);
			this.Controls.Add(this._SenderAddressLabel);
			this.Controls.Add(this._SubjectTextBox);
			this.Controls.Add(this._SubjectLabel);
			this.Name = "DetailedForm";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.DetailedForm_FormClosing);
			this.Load += new System.EventHandler(this.DetailedForm_Load);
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

		#endregion Windows Form  Designer generated code
	}
}
