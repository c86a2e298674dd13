// Stand-in for the maker's Foss.FUIS.Wizard.Blocks and Foss.FUIS.ActionProgress libraries, which cannot be had here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Foss.FUIS.ActionProgress;
using Foss.FUIS.ErrorUI;

namespace Foss.FUIS.ActionProgress
{
    /// <summary>Receives the progress of an action; the actions here report none.</summary>
    public interface INotificatable
    {
    }
}

namespace Foss.FUIS.Wizard.Blocks
{
    /// <summary>A page whose action is listed on ActionsConfirmationPage and carried out by ActionsPage.</summary>
    public interface IActionsConfirmationPageSupplier
    {
        string Description { get; }
        string[] ActionConfirmationDescriptions { get; }
        void BeginTransaction();
        void Perform(INotificatable actionProgressNotificatable);
        void CommitTransaction();
        void RollbackTransaction();
    }

    static class Suppliers
    {
        public static IActionsConfirmationPageSupplier[] Of(Page page)
        {
            return page.Master.PassedPages.OfType<IActionsConfirmationPageSupplier>().ToArray();
        }
    }

    /// <summary>Lists the actions of the pages passed before it.</summary>
    public class ActionsConfirmationPage : Page
    {
        readonly TextBox _TextBox = new TextBox { Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };

        public ActionsConfirmationPage()
        {
            PageTitle = "Подтверждение";
            PageDescription = "Будут выполнены следующие действия. Нажмите «Далее», чтобы выполнить их.";
            Controls.Add(_TextBox);
            ShowPage += (s, e) =>
            {
                StringBuilder text = new StringBuilder();
                foreach (IActionsConfirmationPageSupplier supplier in Suppliers.Of(this))
                {
                    text.AppendLine(supplier.Description);
                    foreach (string line in supplier.ActionConfirmationDescriptions)
                    {
                        text.Append("    ").AppendLine(line);
                    }
                }
                _TextBox.Text = text.ToString();
            };
        }
    }

    /// <summary>Carries out the actions of the pages passed before it, all or none, then goes on; a failure is shown.</summary>
    public class ActionsPage : Page, INotificatable
    {
        readonly Label _Label = new Label { Dock = DockStyle.Top, Height = 40 };
        readonly ExceptionControl _ErrorControl = new ExceptionControl { Dock = DockStyle.Fill, Visible = false, BorderStyle = BorderStyle.Fixed3D };

        public ActionsPage()
        {
            PageTitle = "Выполнение действий";
            PageDescription = "Выполняются подтверждённые действия.";
            Controls.Add(_ErrorControl);
            Controls.Add(_Label);
            ShowPage += (s, e) =>
            {
                if (e.Direction == Master.PageDirection.Backward)
                {
                    Master.Skip(e.Direction);
                    return;
                }
                if (_Perform())
                {
                    Master.Skip(Master.PageDirection.Forward);
                }
                else
                {
                    Master.NextEnabled = false;
                }
            };
        }

        bool _Perform()
        {
            List<IActionsConfirmationPageSupplier> begun = new List<IActionsConfirmationPageSupplier>();
            try
            {
                foreach (IActionsConfirmationPageSupplier supplier in Suppliers.Of(this))
                {
                    _Label.Text = supplier.Description;
                    supplier.BeginTransaction();
                    begun.Add(supplier);
                    supplier.Perform(this);
                }
                foreach (IActionsConfirmationPageSupplier supplier in begun)
                {
                    supplier.CommitTransaction();
                }
                _ErrorControl.Visible = false;
                return true;
            }
            catch (Exception exception)
            {
                foreach (IActionsConfirmationPageSupplier supplier in begun)
                {
                    supplier.RollbackTransaction();
                }
                _Label.Text = "Действия не выполнены:";
                _ErrorControl.Exception = exception;
                _ErrorControl.Visible = true;
                return false;
            }
        }
    }
}
