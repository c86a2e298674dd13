// Stand-in for the maker's Foss.FUIS.Wizard framework, which cannot be had here.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Foss.FUIS.Wizard
{
    /// <summary>
    /// Wizard window: a title band, the current page and Back/Next/Finish/Cancel. It starts with the first
    /// page; Next validates the current page and goes to the first page of its sequence (or of the pages
    /// queued after it), Back returns along the path taken. Finish closes with OK, Cancel with Cancel.
    /// </summary>
    public class Master : Form
    {
        public enum PageDirection
        {
            Forward,
            Backward
        }

        readonly List<Page> _Path = new List<Page>();
        readonly List<object[]> _Queued = new List<object[]>();
        readonly Page _FirstPage;
        readonly Panel _Header = new Panel { BackColor = SystemColors.Window, Dock = DockStyle.Top, Height = 64 };
        readonly Label _TitleLabel = new Label { Dock = DockStyle.Top, Height = 24, Padding = new Padding(8, 6, 0, 0) };
        readonly Label _DescriptionLabel = new Label { Dock = DockStyle.Fill, Padding = new Padding(20, 2, 0, 0) };
        readonly PictureBox _TitlePicture = new PictureBox { Dock = DockStyle.Right, Width = 64, SizeMode = PictureBoxSizeMode.CenterImage };
        readonly Label _HeaderLine = new Label { Dock = DockStyle.Top, Height = 2, BorderStyle = BorderStyle.Fixed3D };
        readonly Panel _Content = new Panel { Dock = DockStyle.Fill, Padding = new Padding(8) };
        readonly Button _BackButton = new Button { Text = "< Назад" };
        readonly Button _NextButton = new Button { Text = "Далее >" };
        readonly Button _FinishButton = new Button { Text = "Готово", DialogResult = DialogResult.OK };
        readonly Button _CancelButton = new Button { Text = "Отмена", DialogResult = DialogResult.Cancel };
        bool _Showing;
        PageDirection? _SkipRequest;

        protected Master(Page firstPage)
        {
            _FirstPage = firstPage;
            SuspendLayout();
            ClientSize = new Size(540, 450);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            _TitleLabel.Font = new Font(Font, FontStyle.Bold);
            _Header.Controls.AddRange(new Control[] { _DescriptionLabel, _TitleLabel, _TitlePicture });
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 44, Width = ClientSize.Width };
            Button[] all = { _BackButton, _NextButton, _FinishButton, _CancelButton };
            for (int i = 0; i < all.Length; i++)
            {
                all[i].SetBounds(ClientSize.Width - (all.Length - i) * 86 - (i > 1 ? 0 : 8), 10, 80, 25);
                all[i].Anchor = AnchorStyles.Top | AnchorStyles.Right;
                buttons.Controls.Add(all[i]);
            }
            buttons.Controls.Add(new Label { Dock = DockStyle.Top, Height = 2, BorderStyle = BorderStyle.Fixed3D });
            Controls.AddRange(new Control[] { _Content, _HeaderLine, _Header, buttons });
            _BackButton.Click += (s, e) => _MoveBack();
            _NextButton.Click += (s, e) => MoveNext();
            AcceptButton = _NextButton;
            CancelButton = _CancelButton;
            ResumeLayout(false);
        }

        public Page CurrentPage
        {
            get { return _Path.Count == 0 ? null : _Path[_Path.Count - 1]; }
        }

        public bool NextEnabled
        {
            get { return _NextButton.Enabled; }
            set { _NextButton.Enabled = value; }
        }

        /// <summary>The pages on the way to the current one, first to last.</summary>
        internal IEnumerable<Page> PassedPages
        {
            get { return _Path.Take(_Path.Count - 1); }
        }

        /// <summary>Validates the current page and shows the next one.</summary>
        public void MoveNext()
        {
            Page current = CurrentPage;
            if (current == null || !current.RaiseValidatePage())
            {
                return;
            }
            object[] pages = current.Sequence ?? _Queued[_Queued.Count - 1];
            if (pages.Length == 0)
            {
                return;
            }
            _Path.Add((Page)pages[0]);
            _Queued.Add(pages.Skip(1).ToArray());
            _Show(PageDirection.Forward);
        }

        /// <summary>Passes over the page being shown, going on in the given direction.</summary>
        public void Skip(PageDirection direction)
        {
            if (_Showing)
            {
                _SkipRequest = direction;
            }
            else if (direction == PageDirection.Forward)
            {
                MoveNext();
            }
            else
            {
                _MoveBack();
            }
        }

        void _MoveBack()
        {
            if (_Path.Count < 2)
            {
                return;
            }
            Page left = CurrentPage;
            _Path.RemoveAt(_Path.Count - 1);
            _Queued.RemoveAt(_Queued.Count - 1);
            left.RaiseResetPage();
            _Show(PageDirection.Backward);
        }

        void _Show(PageDirection direction)
        {
            Page page = CurrentPage;
            page.Master = this;
            page.Dock = DockStyle.Fill;
            _Content.Controls.Clear();
            _Content.Controls.Add(page);
            RefreshHeader();
            _BackButton.Enabled = _Path.Count > 1 && !page.Finished;
            _NextButton.Enabled = !page.Finished;
            _FinishButton.Enabled = page.Finished;
            _CancelButton.Enabled = !page.Finished;
            AcceptButton = page.Finished ? _FinishButton : _NextButton;
            _SkipRequest = null;
            _Showing = true;
            try
            {
                page.RaiseShowPage(direction);
            }
            finally
            {
                _Showing = false;
            }
            if (_SkipRequest != null)
            {
                Skip(_SkipRequest.Value);
            }
        }

        internal void RefreshHeader()
        {
            Page page = CurrentPage;
            bool exterior = page.PageLayout == PageLayout.Exterior;
            _Header.Dock = exterior ? DockStyle.Left : DockStyle.Top;
            _Header.Width = 180;
            _HeaderLine.Visible = !exterior;
            _TitlePicture.Dock = exterior ? DockStyle.Bottom : DockStyle.Right;
            _TitleLabel.Height = exterior ? 48 : 24;
            _TitleLabel.Text = page.PageTitle;
            _DescriptionLabel.Text = page.PageDescription;
            _TitlePicture.Image = page.PageTitleImage;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            _Path.Add(_FirstPage);
            _Queued.Add(new object[0]);
            _Show(PageDirection.Forward);
        }
    }
}
