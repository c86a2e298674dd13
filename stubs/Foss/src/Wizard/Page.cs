// Stand-in for the maker's Foss.FUIS.Wizard framework, which cannot be had here.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Foss.FUIS.Wizard
{
    /// <summary>Interior pages show under the wizard's title band; exterior pages beside a full-height title panel.</summary>
    public enum PageLayout
    {
        Interior,
        Exterior
    }

    /// <summary>One wizard page. Master raises ShowPage when it is shown, ValidatePage on Next, ResetPage when Back leaves it.</summary>
    public class Page : UserControl
    {
        public class ShowEventArgs : EventArgs
        {
            public ShowEventArgs(Master.PageDirection direction)
            {
                Direction = direction;
            }

            public Master.PageDirection Direction { get; private set; }
        }

        public delegate void ShowEventHandler(object sender, ShowEventArgs e);

        string _PageTitle;
        string _PageDescription;
        Image _PageTitleImage;
        PageLayout _PageLayout;

        public event ShowEventHandler ShowPage;
        public event EventHandler ResetPage;
        public event CancelEventHandler ValidatePage;

        [Localizable(true)]
        public string PageTitle
        {
            get { return _PageTitle; }
            set { _PageTitle = value; _RefreshMaster(); }
        }

        [Localizable(true)]
        public string PageDescription
        {
            get { return _PageDescription; }
            set { _PageDescription = value; _RefreshMaster(); }
        }

        public Image PageTitleImage
        {
            get { return _PageTitleImage; }
            set { _PageTitleImage = value; _RefreshMaster(); }
        }

        public PageLayout PageLayout
        {
            get { return _PageLayout; }
            set { _PageLayout = value; _RefreshMaster(); }
        }

        /// <summary>The last page: the wizard offers Finish on it.</summary>
        public bool Finished { get; set; }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Master Master { get; internal set; }

        [Browsable(false)]
        public bool HasNoMaster
        {
            get { return Master == null; }
        }

        /// <summary>Pages that follow this one; null keeps the pages that were queued after it.</summary>
        internal object[] Sequence { get; private set; }

        /// <summary>Sets the pages that follow this one, in order.</summary>
        public void SetSequence(params object[] pages)
        {
            Sequence = pages;
        }

        void _RefreshMaster()
        {
            if (Master != null && Master.CurrentPage == this)
            {
                Master.RefreshHeader();
            }
        }

        internal void RaiseShowPage(Master.PageDirection direction)
        {
            ShowPage?.Invoke(this, new ShowEventArgs(direction));
        }

        internal bool RaiseValidatePage()
        {
            CancelEventArgs e = new CancelEventArgs();
            ValidatePage?.Invoke(this, e);
            return !e.Cancel;
        }

        internal void RaiseResetPage()
        {
            ResetPage?.Invoke(this, EventArgs.Empty);
        }
    }
}
