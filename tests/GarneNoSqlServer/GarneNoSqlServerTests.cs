/*
 * Exercises the program's SQL Server code without a running server: connection-string helpers are
 * called directly or, for the private ManageConnectionString methods, through reflection. The
 * connection wizard and the unpack commands of the main window are driven inside RunUi. Both get
 * the host nosuchsqlserver.invalid, so every connection attempt fails. The unpack test builds FPK
 * packages and zip archives in a temporary folder, points the main window's private folder fields
 * and the UnpackPath setting at them, and compares the message boxes shown.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using GarneNo.net;
using GarneNo.net.Wizard;
using GarneNo.net.Wizard.Pages;
using Xunit;
using static Tests.GarneNoUi;

namespace Tests.GarneNoSqlServer
{
    // The SQL Server paths of GarneNo.net. No SQL Server here: the wizard is tried against a name that does not answer.
    public class GarneNoSqlServerTests
    {
        static readonly Assembly Program = typeof(GarneNoForm).Assembly;

        /// <summary>
        /// Invokes a static method of ManageConnectionString by name, hence the null target, and
        /// returns its string result.
        /// </summary>
        static string Mcs(string method, params object[] args) =>
            (string)Program.GetType("GarneNo.net.Wizard.Pages.ManageConnectionString").GetMethod(method, Any).Invoke(null, args);

        static void Set(object target, string name, object value) => target.GetType().GetField(name, Any).SetValue(target, value);

        [Fact]
        public void ParseTrimsKeysAndRejectsAMalformedFragment()
        {
            // " Server " is trimmed to a key found as "server". The empty password is kept as "",
            // and the trailing ";" adds no entry, which makes 3 entries.
            StringDictionary parsed = ConnectionStringManagement.Parse(" Server =srv;User ID=sa;Password=;");
            Assert.Equal(3, parsed.Count);
            Assert.Equal("srv", parsed["server"]);
            Assert.Equal("", parsed["PASSWORD"]);
            // A fragment without "=" is rejected; the message is the resource text formatted with
            // that fragment.
            ArgumentException error = Assert.Throws<ArgumentException>(() => ConnectionStringManagement.Parse("Server=srv;Trusted"));
            Assert.Contains(string.Format(R("ErrorConnectToDatabaseServerText"), "Trusted"), error.Message);
            Assert.Throws<ArgumentException>(() => ConnectionStringManagement.Parse(""));
        }

        [Fact]
        public void NormalizeFoldsSynonymsSoTheCatalogCanBeReadAndReplaced()
        {
            // Normalize maps each synonym to one name, keeping values: Data Source to Server, uid
            // to User ID, Pwd to Password, Database to Initial Catalog and Trusted_Connection to
            // Integrated Security.
            string normal = Mcs("Normalize", "Data Source=srv;uid=sa;Pwd=x;Database=arch;Trusted_Connection=no");
            Assert.Equal(new[] { "srv", "sa", "x", "arch", "no" },
                ConnectionStringManagement.GetParameterValues(normal, "Server", "User ID", "Password", "Initial Catalog", "Integrated Security"));
            Assert.Equal("arch", Mcs("GetInitialCatalog", normal));
            string other = Mcs("SetInitialCatalog", normal, "other");
            Assert.Equal("other", Mcs("GetInitialCatalog", other));
            // After removal the catalog lookup yields null, not an empty string.
            Assert.Null(Mcs("GetInitialCatalog", Mcs("RemoveInitialCatalog", other)));
            string master = Mcs("RemovePersistSecurityInfoAndSetMasterInitialCatalog", other + ";Persist Security Info=true");
            // The catalog is replaced by master, and Persist Security Info is gone, so its lookup
            // gives null.
            Assert.Equal(new[] { "master", null }, ConnectionStringManagement.GetParameterValues(master, "Initial Catalog", "Persist Security Info"));
        }

        [Fact]
        public void DisplayedFormHidesThePasswordAndListsKnownParametersFirst()
        {
            // The password is left out; Server, User ID and Initial Catalog come first under their
            // usual spelling, and unknown keys such as pooling follow as written.
            Assert.Equal("Server=srv;User ID=sa;Initial Catalog=arch;pooling=false",
                Mcs("GetDisplayedForm", "pooling=false;initial catalog=arch;password=x;user id=sa;server=srv"));
        }

        [Fact]
        public void WizardShowsTheConnectionErrorAndGoesBackToTheServerPage()
        {
            List<string> steps = new List<string>();
            RunUi(() =>
            {
                // The .invalid top-level domain is reserved and never resolves, so the connection
                // must fail; the wizard closed from the handler makes ShowDialog return Cancel.
                using (GarneNoWizard wizard = new GarneNoWizard("Server=nosuchsqlserver.invalid;User ID=sa;Password=x;Initial Catalog=arch"))
                    Assert.Equal(DialogResult.Cancel, wizard.ShowDialog());
            }, form =>
            {
                GarneNoWizard wizard = (GarneNoWizard)form;
                steps.Add(wizard.CurrentPage.GetType().Name + " " + wizard.NextEnabled);
                // Next moves to the page that tries to connect with the given string.
                wizard.MoveNext();
                Control page = wizard.CurrentPage;
                // The handler returns, and a timer on the same UI thread checks every 200 ms until
                // the page shows its error control.
                System.Windows.Forms.Timer poll = new System.Windows.Forms.Timer { Interval = 200 };
                poll.Tick += (s, e) =>
                {
                    if (((Control)Get(page, "_ErrorControl")).Visible)
                    {
                        // Disposed first, so that no later tick repeats the steps while the wizard
                        // is closing.
                        poll.Dispose();
                        // With the error shown, Next is disabled and the error control holds a
                        // SqlException.
                        steps.Add(page.GetType().Name + " " + wizard.NextEnabled + " " + (((Foss.FUIS.ErrorUI.ExceptionControl)Get(page, "_ErrorControl")).Exception is System.Data.SqlClient.SqlException));
                        ((Button)typeof(Foss.FUIS.Wizard.Master).GetField("_BackButton", Any).GetValue(wizard)).PerformClick();
                        steps.Add(wizard.CurrentPage.GetType().Name);
                        wizard.Close();
                    }
                };
                poll.Start();
            });
            Assert.Equal(new[] { "ConnectingDatabaseServerPage True", "ProcessConnectToDatabaseServer False True", "ConnectingDatabaseServerPage" }, steps);
        }

        static void Zip(string path, params string[] namesAndTexts)
        {
            using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile())
            {
                // Arguments come as name and content pairs; an odd count would index past the end.
                for (int i = 0; i < namesAndTexts.Length; i += 2)
                    zip.AddEntry(namesAndTexts[i], namesAndTexts[i + 1]);
                zip.Save(path);
            }
        }

        // Runs an unpack command of the main window on the row of messageIn; returns the messages it showed.
        static List<string> Unpack(string root, string command, string messageIn, long it)
        {
            List<string> messages = new List<string>();
            RunUi(() =>
            {
                using (GarneNoForm main = new GarneNoForm(DataBaseType.MSSQL, "Server=nosuchsqlserver.invalid;Initial Catalog=arch"))
                {
                    // Creates the window's handle without showing it.
                    main.CreateControl();
                    Set(main, "_BeFolderPath", Path.Combine(root, "Be"));
                    Set(main, "_ArcFolderPath", Path.Combine(root, "Zip"));
                    DataGridView grid = (DataGridView)Get(main, "_DataGridView");
                    // The bound data is replaced by one hand-made row with only MESSAGEIN and IT,
                    // so the command reads both from the current row.
                    grid.DataSource = null;
                    grid.Columns.Clear();
                    grid.Columns.Add("MESSAGEIN", "MESSAGEIN");
                    grid.Columns.Add("IT", "IT");
                    grid.Rows.Add(messageIn, it);
                    grid.CurrentCell = grid.Rows[0].Cells[0];
                    main.GetType().GetMethod(command, Any).Invoke(main, new object[] { null, EventArgs.Empty });
                }
            }, form =>
            {
                // Every window shown during the command is expected to be a message box, whose
                // text is recorded.
                messages.Add((string)Get(form, "msgbox_text"));
                form.Close();
            });
            return messages;
        }

        [Fact]
        public void UnpackFindsThePackageInTheSpoolOrInAnArchive()
        {
            string root = Path.Combine(Path.GetTempPath(), "garneno_sql_" + Guid.NewGuid().ToString("N"));
            string target = Path.Combine(root, "Out");
            Directory.CreateDirectory(Path.Combine(root, "Be"));
            Directory.CreateDirectory(Path.Combine(root, "Zip"));
            Environment.SetEnvironmentVariable("TEMP", Path.GetTempPath());
            object settings = Program.GetType("GarneNo.net.Properties.Settings").GetProperty("Default").GetValue(null);
            // Unpacked packages go below UnpackPath, each into a folder named after its MESSAGEIN.
            settings.GetType().GetProperty("UnpackPath").SetValue(settings, target);
            try
            {
                // A package in the Be folder is a zip named MESSAGEIN plus ".FPK".
                Zip(Path.Combine(root, "Be", "IN0001.FPK"), "message.txt", "one", "files/a.txt", "A");
                Assert.Equal(new[] { R("UnpackingCompletedText") }, Unpack(root, "_UnpackFPKText_Click", "IN0001", 20240315123000));
                // The full package command extracts every entry, keeping its path.
                Assert.Equal("one", File.ReadAllText(Path.Combine(target, "IN0001", "message.txt")));

                // The archive keeps the package in a folder of its own and with an extension.
                string package = Path.Combine(root, "IN0002.FPK");
                // Built outside Be, then stored in the "spool" folder of an archive named with the
                // message's date in yyMMdd form.
                Zip(package, "message.txt", "two", "files/b.txt", "B");
                using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile())
                {
                    zip.AddFile(package, "spool");
                    zip.Save(Path.Combine(root, "Zip", "240316_1.zip"));
                }
                Assert.Equal(new[] { R("UnpackingCompletedText") }, Unpack(root, "_UnpackFilesFPKText_Click", "IN0002", 20240316080000));
                // The files command extracts only the entries under "files/", without that folder,
                // so only b.txt appears.
                Assert.Equal(new[] { "b.txt" }, Directory.GetFiles(Path.Combine(target, "IN0002")).Select(Path.GetFileName));

                // With the Out folder as root there is no Be folder beneath it; the message is
                // FolderBeNotExistText formatted with C:\FossMail32.
                Assert.Equal(new[] { string.Format(R("FolderBeNotExistText"), @"C:\FossMail32") }, Unpack(target, "_UnpackFPKText_Click", "IN0003", 20240317080000));
                // IN0003 is neither in Be nor in the one archive, so nothing is found.
                Assert.Equal(new[] { R("CouldNotFindFPKText") }, Unpack(root, "_UnpackFPKText_Click", "IN0003", 20240317080000));
                // An archive that is not a valid zip is named in the message about archives that
                // could not be searched.
                File.WriteAllText(Path.Combine(root, "Zip", "240318_1.zip"), "not a zip");
                Assert.Equal(new[] { string.Format(R("CouldNotFindFPKAndLockedArcsText"), "240318_1.zip") },
                    Unpack(root, "_UnpackFPKText_Click", "IN0004", 20240318080000));
            }
            finally
            {
                // Removes the packages, archives and the Out folder below root together.
                Directory.Delete(root, true);
            }
        }
    }
}
