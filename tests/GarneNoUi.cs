using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using GarneNo.net;
using Xunit;

namespace Tests
{
    // What the GarneNo.net tests share: reflection on the program's private parts, SQL against MariaDB, and windows
    // run on an STA thread of their own.
    static class GarneNoUi
    {
        public const BindingFlags Any = BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;

        public static object Get(object target, string name) => target.GetType().GetField(name, Any).GetValue(target);

        public static string R(string name) =>
            (string)typeof(GarneNoForm).Assembly.GetType("GarneNo.net.Resource").GetProperty(name, Any).GetValue(null);

        public static void Exec(string connectionString, string sql)
        {
            using (DbConnection connection = DataBaseFactory.GetConnection(DataBaseType.MySQL, connectionString))
            using (DbCommand command = connection.CreateCommand())
            {
                connection.Open();
                command.CommandText = sql;
                command.ExecuteNonQuery();
            }
        }

        // Runs body on an STA thread of its own. Each window that is shown on that thread meanwhile is handed to onWindow
        // (posted, so that dialogs it opens in turn are handed over too; once for each time it is shown); a window
        // onWindow throws on fails the test.
        public static void RunUi(Action body, Action<Form> onWindow)
        {
            Exception error = null;
            Thread thread = new Thread(() =>
            {
                Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
                HashSet<Form> seen = new HashSet<Form>();
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    seen.RemoveWhere(form => !form.Visible);
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToArray())
                        if (form.Visible && !form.InvokeRequired && seen.Add(form))
                            form.BeginInvoke((Action)(() =>
                            {
                                try { onWindow(form); }
                                catch (Exception exc) { error = error ?? exc; form.Close(); }
                            }));
                };
                timer.Start();
                try { body(); }
                catch (Exception exc) { error = error ?? (exc is TargetInvocationException ? exc.InnerException : exc); }
                timer.Dispose();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            Assert.True(thread.Join(60000), "the windows did not close");
            if (error != null) throw error;
        }
    }
}
