using System;
using System.Windows.Forms;
using Foss.FUIS.ErrorUI;
using GarneNo.net.Properties;
using GarneNo.net.Wizard;

namespace GarneNo.net
{
    static class Program
    {
        /// <summary>
        /// Точка входа: тип сервера и строка подключения берутся из настроек
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            DataBaseType baseType = Settings.Default.DataBaseType;
            string connectionString = Settings.Default.ConnectionString;

            // Для SQL Server без строки подключения сначала открывается мастер подключения
            if (baseType == DataBaseType.MSSQL && string.IsNullOrEmpty(connectionString))
            {
                using (GarneNoWizard garneNoWizard = new GarneNoWizard(connectionString))
                {
                    if (garneNoWizard.ShowDialog() == DialogResult.Cancel) return;
                    Settings.Default.ConnectionString = connectionString = garneNoWizard.ConnectionString;
                    Settings.Default.Save();
                }
            }

            // Ошибка при запуске (например, пустая строка подключения) показывается, и программа завершается
            GarneNoForm garneNoForm;
            try
            {
                garneNoForm = new GarneNoForm(baseType, connectionString);
            }
            catch (Exception exc)
            {
                ExceptionForm.ShowException(exc);
                return;
            }

            Application.Run(garneNoForm);
        }
    }
}
