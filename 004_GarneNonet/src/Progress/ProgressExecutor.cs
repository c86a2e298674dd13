namespace GarneNo.net.Progress
{
    using System.ComponentModel;
    using System;
    using System.Threading;
    using System.Windows.Forms;

    /// <summary>
    ///   Реализует основной функционал для использования
    ///   экранных форм с индикатором процесса выполнения.
    /// </summary>
    public class ProgressExecutor : IProgressInfo, IProgressExecutor
    {
        public ProgressExecutor() {
            // Centers on the active form when one exists, else on the screen.
            this._FormInstance.Form.StartPosition = Form.ActiveForm == null
              ? FormStartPosition.CenterScreen
              : FormStartPosition.CenterParent;
        }

        private volatile bool _NoShow = false;

        private ProgressForm _FormInstance = new ProgressForm();

        public string Text {
            get {
                return this._FormInstance.Text;
            }
            set {
                this._FormInstance.Text = value;
            }
        }

        public bool DisableUserClose {
            get {
                return this._FormInstance.DisableClose;
            }
            set {
                this._FormInstance.DisableClose = value;
            }
        }

        public IProgressForm ProgressForm {
            get {
                return this._FormInstance;
            }
        }

        public int Progress {
            get {
                return this._FormInstance.Progress;
            }
            set {
                // Any non-zero value turns on manual progress; zero switches back to automatic
                // mode.
                this.ManualProgress = value != 0;
                this._FormInstance.Progress = value;
            }
        }

        public string ProgressString {
            get {
                return this._FormInstance.ProgressString;
            }
            set {
                this._FormInstance.ProgressString = value;
            }
        }

        public bool ManualProgress {
            get {
                return this._FormInstance.ManualProgress;
            }

            set {
                this._FormInstance.ManualProgress = value;
            }
        }

        public bool ShowStopButton {
            get {
                return this._FormInstance.ShowStopButton;
            }
            set {
                this._FormInstance.ShowStopButton = value;
            }
        }

        /// <summary>
        ///   Логическое значение, указывающее желание пользователя
        ///   закрыть форму прогресса.
        /// </summary>
        public bool StopProgress {
            get {
                return this._FormInstance.StopProgress;
            }
        }

        /// <summary>
        ///  Показывает форму прогресса и выполняет заданный пользователем
        ///  метод (как правило асинхронно).
        ///  При активном ManualProgress также происходит ручное увеличение
        ///  прогресса.
        /// <seealso cref="ManualProgress"/>
        ///  - после завершения выполнения метода форма прогресса закрывается.
        /// <para>
        ///   Если происходит ошибка, то она генерируется повторно в вызывающем потоке.
        /// </para>
        /// </summary>
        /// <param name="parent">Форма родительского окна.</param>
        /// <param name="method">Исполняемый метод.</param>
        /// <see cref="Control.InvokeRequired"/>
        /// <see cref="Form.ShowDialog"/>
        public void ExecuteWithProgressForm(IWin32Window parent,
          ISynchronizeInvoke invoker, MethodInvoker method) {

            if (parent != null) {
                this._FormInstance.Form.StartPosition =
                  FormStartPosition.CenterParent;
            }

            //# For cross-culture operation (DataTable ...)

            var currentCulture = Thread.CurrentThread.CurrentCulture;
            var currentUICulture = Thread.CurrentThread.CurrentUICulture;

            Exception exception = null;
            // A fast success of an earlier run must not skip this one.
            this._NoShow = false;

            // The worker closes the dialog through Invoke, which needs the form's handle, so it is
            // created here, before the worker can finish.
            IntPtr handle = this._FormInstance.Form.Handle;

            // Runs the work on a pool thread carrying the caller's culture and UI culture, so
            // formatting and parsing there match the calling thread.
            ThreadPool.QueueUserWorkItem((state) => {
                Thread.CurrentThread.CurrentCulture = currentCulture;
                Thread.CurrentThread.CurrentUICulture = currentUICulture;

                try {
                    // Exceptions are caught here and kept in exception, then rethrown on the
                    // calling thread after the dialog closes.
                    method();

                    // Set only on success; a fast success lets the caller skip showing the dialog.
                    this._NoShow = true;
                }
                catch (Exception except) {
                    // Eat an error.
                    // Throw the error in the calling thread.

                    exception = except;
                }
                finally {
                    // Closes the dialog on the given invoker's thread, or the form's own thread
                    // when no invoker is given.
                    var target = invoker ?? this._FormInstance.Form;

                    try {
                        target.Invoke(new MethodInvoker(() => {
                            // Remove excess automatic close and allow
                            // manual closing.
                            this._FormInstance.DisableClose = false;

                            // Setting DialogResult ends ShowDialog on the calling thread.
                            this._FormInstance.Form.DialogResult = DialogResult.OK;
                        }), null);
                    }
                    catch { // target is Disposed -or- target.Handle was't created
                    }
                }
            });

            // Gives very short work a moment to finish so the dialog does not flash up.
            Thread.Sleep(10);

            if (this._NoShow) {
                if (exception != null) {
                    throw exception;
                }

                return;
            }

            // Blocks until the worker sets DialogResult, or the user closes the form when closing
            // is allowed.
            this._FormInstance.Form.ShowDialog(parent ?? Form.ActiveForm);

            // The dialog is already closed here, so a caught error reaches the caller with the
            // form gone.
            if (exception != null) {
                throw exception;
            }
        }

        #region IProgressInfo

        public double TotalSteps {
            get {
                return this._FormInstance.TotalSteps;
            }
        }

        public void AppendSteps(double stepsCount) {
            this._FormInstance.AppendSteps(stepsCount);
        }

        public void DoStep() {
            this._FormInstance.DoStep();
        }

        public string StatusMessage {
            get {
                return this._FormInstance.ProgressString;
            }
            set {
                this._FormInstance.ProgressString = value;
            }
        }

        #endregion IProgressInfo
    }
}
