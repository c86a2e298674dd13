/*
 * Declares the contract between a progress executor and the form it shows. The form receives
 * progress values and text through setters. The executor exposes the same values for reading and
 * runs a MethodInvoker through ExecuteWithProgressForm, given a parent window and an
 * ISynchronizeInvoke.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace GarneNo.net.Progress {

    public interface IProgressForm {
        Form Form {
            get;
        }

        bool DisableClose {
            get;
            set;
        }

        int Progress {
            set;
        }

        string ProgressString {
            set;
        }

        bool ManualProgress {
            get;
            set;
        }
    }

    public interface IProgressExecutor {
        bool DisableUserClose {
            get;
            set;
        }

        int Progress {
            get;
            set;
        }

        string ProgressString {
            get;
            set;
        }

        string Text {
            get;
            set;
        }

        bool ManualProgress {
            get;
            set;
        }

        IProgressForm ProgressForm {
            get;
        }

        void ExecuteWithProgressForm( IWin32Window parent, ISynchronizeInvoke invoker, MethodInvoker method );
    }

}
