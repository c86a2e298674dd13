using System;
using System.Windows.Forms;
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

            Application.Run(new GarneNoForm(baseType, connectionString));
        }
    }
}
