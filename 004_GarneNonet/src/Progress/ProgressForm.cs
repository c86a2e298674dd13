/*
 * Progress dialog with a label, a bar and an initially hidden stop button. Every setter first
 * stores its value in a field, then runs the matching UI update through _Do, so the update happens
 * on the form's thread even when a worker thread calls. The bar shows a marquee until
 * ManualProgress is set or steps are appended. The stop button and the DisableClose flag let a
 * worker poll for cancellation and block the user from closing the dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace GarneNo.net.Progress
{
    /// <summary>
    /// Форма с индикатором выполнения; свойства можно задавать из рабочего потока
    /// </summary>
    public class ProgressForm : Form, IProgressForm
    {
        ProgressBar _ProgressBar;
        Label _ProgressLabel;
        Button _StopButton;

        /// <summary>
        /// Volatile because these flags are written on one thread and read on another, for example
        /// StopProgress set by the button and polled by a worker.
        /// </summary>
        volatile bool _DisableClose;
        volatile bool _StopProgress;
        volatile bool _ManualProgress;
        volatile bool _ShowStopButton;
        int _Progress;
        string _ProgressString = string.Empty;
        double _TotalSteps;
        double _DoneSteps;

        public ProgressForm()
        {
            _ProgressLabel = new Label { Location = new Point(12, 12), Size = new Size(360, 32), AutoEllipsis = true };
            _ProgressBar = new ProgressBar { Location = new Point(12, 48), Size = new Size(360, 20), Style = ProgressBarStyle.Marquee };
            _StopButton = new Button { Location = new Point(297, 78), Size = new Size(75, 23), Text = "Стоп", Visible = false };
            // Disabling the button makes the stop request a one-time action; nothing in this class
            // resets _StopProgress.
            _StopButton.Click += delegate { _StopProgress = true; _StopButton.Enabled = false; };
            ClientSize = new Size(384, 110);
            Controls.AddRange(new Control[] { _ProgressLabel, _ProgressBar, _StopButton });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            ShowInTaskbar = false;
            FormClosing += delegate (object sender, FormClosingEventArgs e)
            {
                // Only closing by the user is blocked; a Close called from code still works.
                if (_DisableClose && e.CloseReason == CloseReason.UserClosing) e.Cancel = true;
            };
        }

        /// <summary>
        /// Выполняет действие в потоке формы
        /// </summary>
        void _Do(MethodInvoker action)
        {
            // Before the handle exists, the action runs directly on the caller's thread.
            // Afterwards, calls from other threads are queued with BeginInvoke and do not wait. If
            // the form is already closed or disposed, the update is silently dropped.
            if (IsHandleCreated && InvokeRequired)
            {
                try { BeginInvoke(action); } catch (ObjectDisposedException) { } catch (InvalidOperationException) { }
            }
            else
            {
                action();
            }
        }

        void _UpdateBar()
        {
            int value;
            if (_ManualProgress) value = _Progress;
            else if (_TotalSteps > 0) value = (int)(_DoneSteps * 100 / _TotalSteps);
            else
            {
                _ProgressBar.Style = ProgressBarStyle.Marquee;
                return;
            }
            _ProgressBar.Style = ProgressBarStyle.Blocks;
            // Clamped to 0–100 because the bar throws on values outside its range, e.g. when more
            // steps are done than appended.
            _ProgressBar.Value = Math.Max(0, Math.Min(100, value));
        }

        public Form Form
        {
            get { return this; }
        }

        public bool DisableClose
        {
            get { return _DisableClose; }
            set { _DisableClose = value; }
        }

        public int Progress
        {
            get { return _Progress; }
            // Only shown while ManualProgress is true; otherwise step counting drives the bar.
            set { _Progress = value; _Do(_UpdateBar); }
        }

        public string ProgressString
        {
            get { return _ProgressString; }
            set { _ProgressString = value; _Do(delegate { _ProgressLabel.Text = value; }); }
        }

        public bool ManualProgress
        {
            get { return _ManualProgress; }
            set { _ManualProgress = value; _Do(_UpdateBar); }
        }

        public bool ShowStopButton
        {
            get { return _ShowStopButton; }
            set { _ShowStopButton = value; _Do(delegate { _StopButton.Visible = value; }); }
        }

        /// <summary>
        /// Пользователь нажал кнопку "Стоп"
        /// </summary>
        public bool StopProgress
        {
            get { return _StopProgress; }
        }

        public double TotalSteps
        {
            get { return _TotalSteps; }
        }

        /// <summary>
        /// Can be called repeatedly as more work is found; each call lowers the shown percent for
        /// the steps already done.
        /// </summary>
        public void AppendSteps(double stepsCount)
        {
            _TotalSteps += stepsCount;
            _Do(_UpdateBar);
        }

        public void DoStep()
        {
            _DoneSteps++;
            _Do(_UpdateBar);
        }
    }
}
