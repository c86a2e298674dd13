/*
 * A wizard page that checks, on a background thread, that a SQL Server accepts the current
 * connection string, then adds a SelectingDatabasePage as the next step and hands it the string.
 * Showing the page forward starts an attempt unless one has already succeeded for the current
 * string. The worker opens and closes a connection against master, passes the string to the next
 * page on the UI thread, pads the attempt to at least 400 ms and sets ConnectionCompleted. Every
 * change of that flag goes to _ConnectionStatusChanged, which marshals to the UI thread and either
 * advances the wizard or shows the error. Changing ConnectionString or disposing the page aborts
 * an attempt in progress.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data.SqlClient;
using System.Windows.Forms;
using Foss.FUIS.Wizard;
using System.Data.Sql;
using System.Threading;

namespace GarneNo.net.Wizard.Pages
{
	class ProcessConnectToDatabaseServer : Foss.FUIS.Wizard.Page
	{
		private String _ServerDatabaseName;
		private String _DescriptionPageWhenConnected;
		private Image _PageTitleImageWhenConnected;
		private String _ConnectionString;
		/// <summary>
		/// True whenever no attempt is running, including before the first one; volatile because
		/// both the worker and the UI thread read and write it.
		/// </summary>
		private volatile Boolean _ConnectionCompleted = true;
		/// <summary>
		/// When true, the next forward ShowPage reconnects instead of skipping; it is set on a
		/// string change or when the next page finds no databases, and cleared after a successful
		/// attempt.
		/// </summary>
		private Boolean _ConnectionWasNotMade;
		/// <summary>
		/// Identifies the current attempt; it is cleared when completion is set, so a thread that
		/// finishes late sees that it is no longer current.
		/// </summary>
		private Thread _ConnectionThread;
		/// <summary>
		/// Null after a successful attempt; otherwise it holds the failure or the interruption
		/// shown in _ErrorControl.
		/// </summary>
		private Exception _ConnectionError;
		private SelectingDatabasePage _SelectingDatabasePage;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ProgressBar _ConnectProgressBar;
		private System.Windows.Forms.Label _PerformConnectionLabel;
		private System.Windows.Forms.Label _ErrorTextLabel;
		private Foss.FUIS.ErrorUI.ExceptionControl _ErrorControl;
		private System.Windows.Forms.PictureBox _ErrorPictureBox;
		private System.Windows.Forms.Label _DetailedErrorLabel;

		// Конструкторы
		private ProcessConnectToDatabaseServer()
		{
			InitializeComponent();
		}

//конструктор с параметрами
		public ProcessConnectToDatabaseServer(String serverDatabaseName)
		{
			InitializeComponent();
			_ServerDatabaseName = serverDatabaseName;
			// The resource texts are used as format strings, and any {0} in them receives the
			// server name.
			PageTitle = String.Format(PageTitle, _ServerDatabaseName);
			PageDescription = String.Format(PageDescription, _ServerDatabaseName);
			_ErrorTextLabel.Text = String.Format(_ErrorTextLabel.Text, _ServerDatabaseName);
			_PerformConnectionLabel.Text = String.Format(_PerformConnectionLabel.Text, _ServerDatabaseName);
			// Saved so that the normal description and image can be restored after an error view
			// has replaced them.
			_DescriptionPageWhenConnected = PageDescription;
			_PageTitleImageWhenConnected = PageTitleImage;
		}
	
		protected override void Dispose(Boolean disposing)
		{
			if (disposing)
			{
				// An attempt still running is aborted before the child components are disposed.
				_AbortConnectionIfRunning();
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		public String ConnectionString
		{
			// Synchronized locks this instance, the same monitor used by the lock (this) blocks,
			// so swapping the string cannot interleave with an abort or with the thread reference
			// being cleared.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			get
			{
				return _ConnectionString;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			set
			{
				// Assigning the same string keeps any running or finished attempt. A different
				// string aborts the attempt and marks that a new connection is needed.
				if (_ConnectionString == value)
				{
					return;
				}
				_AbortConnectionIfRunning();	// прерываем, если соединение было
				_ConnectionWasNotMade = true;
				_ConnectionString = value;
			}
		}
		private Boolean ConnectionCompleted
		{
			get
			{
				return _ConnectionCompleted;
			}
			set
			{
				if (_ConnectionCompleted == value)
				{
					return;
				}
				// The flag is written before the UI refresh so _ConnectionStatusChanged reads the
				// new state; when it turns true, the thread reference is dropped under the
				// monitor.
				_ConnectionCompleted = value;
				if (value)
				{
					lock (this)
					{
						_ConnectionThread = null;
					}
				}
				_ConnectionStatusChanged();
			}
		}
		private void _EnsureInFinishOfConnection()
		{
			if (!ConnectionCompleted)
			{
				throw new InvalidOperationException();
			}
		}
		private void _StartConnect()
		{
			// Throws InvalidOperationException if an attempt is already running. Completion is set
			// to false before the thread starts, so the progress bar shows and Next is disabled
			// first. The background flag keeps the thread from holding the process open.
			_EnsureInFinishOfConnection();
			ConnectionCompleted = false;
			_ConnectionError = null;
			_ConnectionThread = new Thread(_TheEntryPointOfThreadOfConnection);
			_ConnectionThread.IsBackground = true;
			_ConnectionThread.Start();
		}

		/// <summary>
		/// The abort is queued as a pool work item, so the caller does not wait on the target
		/// thread while it holds the monitor. The attempt is then reported as interrupted by the
		/// user and marked complete. That clears _ConnectionThread, so the aborted thread, if it
		/// reaches its end, returns without reporting.
		/// </summary>
		private void _AbortConnectionIfRunning()
		{
			lock (this)
			{
				if (ConnectionCompleted)
				{
					return;
				}
				Thread connectionThread = _ConnectionThread;
				if (connectionThread == null)
				{
					return;
				}
				Foss.FossDoc.ThreadManagement.MonitoredThreadPoolLocalized.QueueUserWorkItem(_AbortThread, connectionThread,
					"DatabaseProvider Configurator -> closing connection thread");
			}
			_ConnectionError =  new ApplicationException(Resource.ConnectionInterruptedByUserText);
			ConnectionCompleted = true;
		}
		/// <summary>
		/// Any exception from Abort other than ThreadAbortException is ignored.
		/// </summary>
		private void _AbortThread(Object state)
		{
			try
			{
				((Thread)state).Abort();
			}
			catch (ThreadAbortException)
			{
				throw;
			}
			catch
			{
			}
		}
		/// <summary>
		/// Completion is set after both success and failure, but not after an abort, because the
		/// abort path sets it itself. An attempt that a newer one has replaced reports nothing.
		/// </summary>
		private void _TheEntryPointOfThreadOfConnection()
		{
			try
			{
				// Pads each successful attempt to at least 400 ms. Example: a check taking 150 ms
				// sleeps 250 ms, while one taking 500 ms gives a delay of -100 and does not sleep.
				Int32 time = Environment.TickCount;
				CheckConnectionToServer(	// процедура подключения к серверу
					ConnectionString);
				_StartPreparingDatabaseSelectionPage();
				Int32 runtime = Math.Abs(Environment.TickCount - time);
				Int32 delay = Math.Min(400 - runtime,
					400);
				if (delay > 0)
				{
					Thread.Sleep(delay);
				}
			}
			catch (ThreadAbortException)
			{
				throw;
			}
			catch (Exception exception)
			{
				// Only the current attempt records its error, so an attempt replaced by a newer
				// one cannot overwrite that one's result.
				if (_ConnectionThread == Thread.CurrentThread)
					_ConnectionError = exception;
			}
			// An attempt that has been replaced, or that an abort has already ended, leaves here
			// without touching completion.
			lock (this)
			{
				if (_ConnectionThread != Thread.CurrentThread)
					return;
			}
		ConnectionCompleted = true;
		}
		private void CheckConnectionToServer(String connectionString)
		{
			// The same check as ManagementDatabase.CheckConnection: it connects to master without
			// Persist Security Info, so only the login and server are tested.
			connectionString =  ManageConnectionString.RemovePersistSecurityInfoAndSetMasterInitialCatalog(connectionString);
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                connection.Open();
                connection.Close();
            }
		}

		private void _ConnectionStatusChanged()
		{
			// Completion can be set from the worker thread, so the update is re-run on the UI
			// thread through Invoke.
			if (InvokeRequired)
			{
				Invoke(new MethodInvoker(_ConnectionStatusChanged));
				return;
			}
			// вычисляем видимость
			_PerformConnectionLabel.Visible = !ConnectionCompleted;
			_ConnectProgressBar.Visible = !ConnectionCompleted;
			if (ConnectionCompleted)	// если связь произошла
			{
				if (_ConnectionError == null)
				{
					_ConnectionWasNotMade = false;
					// After a successful attempt the wizard advances on its own, but only while
					// this page is still the current one.
					if (Master.CurrentPage == this)
					{
						Master.NextEnabled = true;
						Master.MoveNext();
					}
				}
			}
			else	// связи нет
			{
				// Switching to Blocks and back re-applies the marquee style each time a new
				// attempt begins.
				_ConnectProgressBar.Style = ProgressBarStyle.Blocks;
				_ConnectProgressBar.Style = ProgressBarStyle.Marquee;
				if (Master.CurrentPage == this)
				{
					Master.NextEnabled = false;
				}
			}
			// Error controls show only for a finished attempt that has an error, including an
			// attempt the user interrupted.
			Boolean errorOccurred = ConnectionCompleted && _ConnectionError != null;
			_ErrorPictureBox.Visible = _DetailedErrorLabel.Visible = _ErrorTextLabel.Visible
				= _ErrorControl.Visible
				= errorOccurred;		// вычисляем видимость
			if (errorOccurred)
			{
				_ErrorControl.Exception = _ConnectionError;      // если есть ошибка то показываем ее в error контроле
				PageDescription = Resource.ReadInformationText;
				PageTitleImage = Resource.database_failed_pipes;
				return;
			}
			PageDescription = _DescriptionPageWhenConnected;
			PageTitleImage = _PageTitleImageWhenConnected;
		}
		private void ProcessConnectToDatabaseServer_ShowPage(Object sender, Foss.FUIS.Wizard.Page.ShowEventArgs e)
		{
			// Going back never stops on this page.
			if (e.Direction == Foss.FUIS.Wizard.Master.PageDirection.Backward)
			{
				Master.Skip(e.Direction);
				return;
			}
			// If the attempt is finished, the page connects when a new connection is needed and is
			// skipped otherwise; while an attempt is running, Next stays disabled.
			if (ConnectionCompleted)
			{
				if (_ConnectionWasNotMade)	// соединение не было сделано
				{
					_StartConnect();		// начать соединение
				}
				else
				{
					Master.Skip(e.Direction);    // пропускаем страницу
				}
			}
			else
			{
				Master.NextEnabled = false;
			}
		}
		private void _StartPreparingDatabaseSelectionPage()
		{
			// Called from the worker thread after a successful check, so the hand-off is
			// marshalled to the UI thread.
			if (InvokeRequired)
			{
				Invoke(new MethodInvoker(_StartPreparingDatabaseSelectionPage));
				return;
			}
			SelectingDatabasePage.ConnectionString = ConnectionString;	// передаем строку соединения на сл странт
		}
		private void ProcessConnectToDatabaseServer_ValidatePage(Object sender, System.ComponentModel.CancelEventArgs e)
		{
			_StartPreparingDatabaseSelectionPage();
			// Makes the database selection page the one that follows this page, after it has
			// received the current string.
			SetSequence(new Object[] { SelectingDatabasePage });
		}
		private SelectingDatabasePage SelectingDatabasePage
		{
			get
			{
				// Created lazily and once, so the DatabasesAreNotDetected handler is attached a
				// single time.
				if (_SelectingDatabasePage == null)
				{
					_SelectingDatabasePage = new SelectingDatabasePage("Microsoft SQL");
					_SelectingDatabasePage.DatabasesAreNotDetected += _SelectingDatabasePage_DatabasesAreNotDetected;
				}
				return _SelectingDatabasePage;
			}
		}
		/// <summary>
		/// Forces a fresh connection attempt the next time this page is shown going forward.
		/// </summary>
		private void _SelectingDatabasePage_DatabasesAreNotDetected(Object sender, EventArgs e)
		{
			_ConnectionWasNotMade = true;
		}
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProcessConnectToDatabaseServer));
			_ConnectProgressBar = new System.Windows.Forms.ProgressBar();
			_PerformConnectionLabel = new System.Windows.Forms.Label();
			_ErrorTextLabel = new System.Windows.Forms.Label();
			_ErrorControl = new Foss.FUIS.ErrorUI.ExceptionControl();
			_ErrorPictureBox = new System.Windows.Forms.PictureBox();
			_DetailedErrorLabel = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)_ErrorPictureBox).BeginInit();
			SuspendLayout();
			// 
			// _ConnectProgressBar
			// 
			resources.ApplyResources(_ConnectProgressBar, "_ConnectProgressBar");
			_ConnectProgressBar.Name = "_ConnectProgressBar";
			_ConnectProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			// 
			// _PerformConnectionLabel
			// 
			resources.ApplyResources(_PerformConnectionLabel, "_PerformConnectionLabel");
			_PerformConnectionLabel.AutoEllipsis = true;
			_PerformConnectionLabel.Name = "_PerformConnectionLabel";
			// 
			// _ErrorTextLabel
			// 
			resources.ApplyResources(_ErrorTextLabel, "_ErrorTextLabel");
			_ErrorTextLabel.AutoEllipsis = true;
			_ErrorTextLabel.ForeColor = System.Drawing.SystemColors.ControlText;
			_ErrorTextLabel.Name = "_ErrorTextLabel";
			// 
			// _ErrorControl
			// 
			resources.ApplyResources(_ErrorControl, "_ErrorControl");
			_ErrorControl.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			_ErrorControl.Name = "_ErrorControl";
			// 
			// _ErrorPictureBox
			// 
			_ErrorPictureBox.Image = Resource.connection_error_image;
			resources.ApplyResources(_ErrorPictureBox, "_ErrorPictureBox");
			_ErrorPictureBox.Name = "_ErrorPictureBox";
			_ErrorPictureBox.TabStop = false;
			// 
			// _DetailedErrorLabel
			// 
			resources.ApplyResources(_DetailedErrorLabel, "_DetailedErrorLabel");
			_DetailedErrorLabel.Name = "_DetailedErrorLabel";
			// 
			// ProcessConnectToDatabaseServer
			// 
			Controls.Add(_ErrorPictureBox);
			Controls.Add(_ErrorTextLabel);
			Controls.Add(_ConnectProgressBar);
			Controls.Add(_PerformConnectionLabel);
			Controls.Add(_ErrorControl);
			Controls.Add(_DetailedErrorLabel);
			Name = "ProcessConnectToDatabaseServer";
			resources.ApplyResources(this, "$this");
			PageTitleImage = Resource.database_pipes;
			ShowPage += new Foss.FUIS.Wizard.Page.ShowEventHandler(ProcessConnectToDatabaseServer_ShowPage);
			ValidatePage += new System.ComponentModel.CancelEventHandler(ProcessConnectToDatabaseServer_ValidatePage);
			Controls.SetChildIndex(_DetailedErrorLabel, 0);
			Controls.SetChildIndex(_ErrorControl, 0);
			Controls.SetChildIndex(_PerformConnectionLabel, 0);
			Controls.SetChildIndex(_ConnectProgressBar, 0);
			Controls.SetChildIndex(_ErrorTextLabel, 0);
			Controls.SetChildIndex(_ErrorPictureBox, 0);
			((System.ComponentModel.ISupportInitialize)_ErrorPictureBox).EndInit();
			ResumeLayout(false);
			PerformLayout();
		}
	}
}
