using Foss.FUIS.Wizard;
using GarneNo.net.Wizard.Pages;

namespace GarneNo.net.Wizard
{
    /// <summary>
    /// Мастер выбора рабочей базы данных SQL Server: сервер и вход, проверка подключения, база данных,
    /// подтверждение, завершение. Результат - строка подключения.
    /// </summary>
    public class GarneNoWizard : Master
    {
        public GarneNoWizard(string connectionString)
            : base(new ConnectingDatabaseServerPage(connectionString))
        {
            Text = Resource.WorkingDatabaseWizardText;
        }

        /// <summary>
        /// Строка подключения к выбранной базе (задаёт страница выбора базы при выполнении действий)
        /// </summary>
        public string ConnectionString { get; set; }
    }
}
