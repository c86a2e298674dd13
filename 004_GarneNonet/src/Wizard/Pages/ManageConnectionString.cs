/*
 * Builds and inspects SQL Server connection strings by handing parsing, editing and output to
 * ConnectionStringManagement, keyed by the canonical names in Parameters. Normalize folds synonym
 * keys such as Data Source or Database into one canonical spelling, and the other helpers get, set
 * or remove single parameters. ManagementDatabase uses these helpers to reach a server. Each of
 * its calls first drops Persist Security Info and points Initial Catalog at master, whatever
 * catalog the caller named. It then opens a SqlConnection, runs one command or only opens it, and
 * closes the connection when done.
 */
using System;
using System.Collections.Specialized;
using System.Data.SqlClient;

namespace GarneNo.net.Wizard.Pages
{
    static class ManageConnectionString
    {
        /// <summary>
        /// The catalog that every ManagementDatabase call and the connection check connect to.
        /// </summary>
        public const String MasterInitialCatalog = "master";
        /// <summary>
        /// The prefix IsLocalServer treats as this machine, compared without regard to case.
        /// </summary>
        public const String NameLocalServer = "(local)";

        /// <summary>
        /// Moves every synonym key onto its canonical name. All synonyms found are removed. If
        /// several are present, the last one in parameterSynonyms wins. If the canonical key already
        /// exists, it keeps its own value and the synonym values are dropped. StringDictionary keys
        /// are case-insensitive. Example: "Data Source=a;Addr=b" becomes Server=b.
        /// </summary>
        static void _ConvertSynonymParameters(StringDictionary parametersAndValues, string parameter, params string[] parameterSynonyms)
        {
            Boolean found = false;
            String value = null;
            for (int i = 0; i < parameterSynonyms.Length; i++)
            {
                String synonym = parameterSynonyms[i];
                if (parametersAndValues.ContainsKey(synonym))
                {
                    found = true;
                    value = parametersAndValues[synonym];
                    parametersAndValues.Remove(synonym);
                }
            }
            if (found && !parametersAndValues.ContainsKey(parameter))
            {
                parametersAndValues.Add(parameter, value);
            }
        }
        /// <summary>
        /// Each call handles its own set of keys, so the order of the five calls does not change
        /// the result; keys outside these sets, such as Pooling, reach Compile as parsed. Example:
        /// "Database=Sales;uid=sa" comes out keyed as Initial Catalog and User ID.
        /// </summary>
        public static String Normalize(String connectionString)
        {
            StringDictionary parsed = ConnectionStringManagement.Parse(connectionString);
            _ConvertSynonymParameters(parsed, "Integrated Security", Parameters.SynonymsIntegratedSecurity);
            _ConvertSynonymParameters(parsed, "Initial Catalog", Parameters.SynonymsInitialCatalog);
            _ConvertSynonymParameters(parsed, "Server", Parameters.SynonymsServer);
            _ConvertSynonymParameters(parsed, "User ID", Parameters.SynonymsUserID);
            _ConvertSynonymParameters(parsed, "Password", Parameters.SynonymsPassword);
            return ConnectionStringManagement.Compile(parsed);
        }
        /// <summary>
        /// Used by GetDisplayedForm, so the Password parameter is removed before the string is
        /// formatted for display.
        /// </summary>
        public static String RemoveSecretInformation(String connectionString)
        {
            return ConnectionStringManagement.RemoveParameter(connectionString, "Password");
        }
        public static String RemovePersistSecurityInfo(String connectionString)
        {
            return ConnectionStringManagement.RemoveParameter(connectionString, "Persist Security Info");
        }
        public static String RemoveInitialCatalog(String connectionString)
        {
            return ConnectionStringManagement.RemoveParameter(connectionString, "Initial Catalog");
        }
        public static String SetInitialCatalog(String connectionString, String initialCatalog)
        {
            return ConnectionStringManagement.SetParameterValue(connectionString, "Initial Catalog", initialCatalog);
        }                                            // внести в строку соединения базу данных

        /// <summary>
        /// Joins the second returned value, an "@", and the first. With Server "db1" and Initial
        /// Catalog "Sales" returned in the requested order, the result is "Sales@db1".
        /// </summary>
        public static String GetDisplayNameOfDataStorage(String connectionString)
        {
            String[] values = ConnectionStringManagement.GetParameterValues(connectionString, new String[] { "Server", "Initial Catalog" });
            return values[1] + "@" + values[0];
        }
        public static String GetInitialCatalog(String connectionString)  // узнать, какую базу данных мы связали со строкой соединения
        {
            return ConnectionStringManagement.GetParameterValue(connectionString, "Initial Catalog");
        }

        public static String SetServer(String connectionString, String server)
        {
            return ConnectionStringManagement.SetParameterValue(connectionString, "Server", server);
        }
        public static String GetServer(String connectionString)
        {
            return ConnectionStringManagement.GetParameterValue(connectionString, "Server");
        }

        /// <summary>
        /// Drops both keys in a single RemoveParameters call rather than two passes over the
        /// string.
        /// </summary>
        public static String RemovePersistSecurityInfoAndInitialCatalog(String connectionString)
        {
            return ConnectionStringManagement.RemoveParameters(connectionString, "Persist Security Info", "Initial Catalog");
        }
        /// <summary>
        /// Removes Persist Security Info, then sets or replaces Initial Catalog with master.
        /// Example: "Server=db1;Initial Catalog=Sales;Persist Security Info=True" becomes a string
        /// holding Server=db1 and Initial Catalog=master.
        /// </summary>
        public static String RemovePersistSecurityInfoAndSetMasterInitialCatalog(String connectionString)
        {
            return SetInitialCatalog(RemovePersistSecurityInfo(connectionString), MasterInitialCatalog);
        }
        /// <summary>
        /// Password is removed first; the rest is shown through GetDisplayForm restricted to the
        /// five listed keys.
        /// </summary>
        public static String GetDisplayedForm(String connectionString)
        {
            return ConnectionStringManagement.GetDisplayForm(RemoveSecretInformation(connectionString),
                                                             true,
                                                             "Server",
                                                             "Integrated Security"
        ,
                                                             "User ID"
        ,
                                                             "Persist Security Info"
                                                             ,
                                                             "Initial Catalog"
                                                            );
        }

        /// <summary>
        /// Returns the string without Initial Catalog and hands the catalog back through
        /// initialCatalog. Example: "Server=db1;Initial Catalog=Sales" gives initialCatalog "Sales"
        /// and a result with only Server=db1. When no catalog is found, GetInitialCatalog yields
        /// null, initialCatalog stays null and an ArgumentException is thrown.
        /// </summary>
        public static String DivideConnectionStringInTheInitialCatalogAndResidue(String connectionString, out String initialCatalog)
        {

            initialCatalog = GetInitialCatalog(connectionString);
            if (initialCatalog == null)
            {
                throw new ArgumentException(Resource.NotDatabaseNameText);
            }
            return RemoveInitialCatalog(connectionString);
        }
        /// <summary>
        /// This is a prefix test after upper-casing both sides. "(local)\SQLEXPRESS" matches, and
        /// on a machine named PC1 so do "pc1" and "PC1\SQL"; any name that begins with the machine
        /// name matches. A null serverName throws NullReferenceException.
        /// </summary>
        public static Boolean IsLocalServer(String serverName)
        {
            serverName = serverName.ToUpperInvariant();
            if (serverName.StartsWith(NameLocalServer.ToUpperInvariant()))
            {
                return true;
            }
            return serverName.StartsWith(Environment.MachineName.ToUpperInvariant());
        }
        /// <summary>
        /// Canonical key names, plus the alternate keys Normalize folds into each; Persist Security
        /// Info, User Instance and Pooling have no synonym list.
        /// </summary>
        public static class Parameters
        {
            public const String
              IntegratedSecurity = "Integrated Security",
              PersistSecurityInfo = "Persist Security Info",
              InitialCatalog = "Initial Catalog",
              Server = "Server",
              UserID = "User ID",
              Password = "Password",
              UserInstance = "User Instance",
              Pooling = "Pooling";

            public readonly static String[]
            SynonymsIntegratedSecurity = { "Trusted_Connection" },
              SynonymsInitialCatalog = { "Database" },
              SynonymsServer = { "Data Source", "Address", "Addr", "Network Address" },
              SynonymsUserID = { "uid", "User" },
              SynonymsPassword = { "Pwd" }
            ;
        }
    }

    static class ManagementDatabase                          // получшение списка баз данных для сервера, до которого мы связались
    {
        /// <summary>
        /// Runs the sp_helpdb stored procedure against master and collects its name column, one
        /// entry per returned row.
        /// </summary>
        public static String[] GetAllDatabases(String connectionString)
        {
            connectionString = ManageConnectionString.RemovePersistSecurityInfoAndSetMasterInitialCatalog(connectionString);
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                connection.Open();
                try
                {
                    SqlCommand command = new SqlCommand("sp_helpdb", connection);
                    command.CommandType = System.Data.CommandType.StoredProcedure;
                    System.Collections.Generic.List<String> result = new System.Collections.Generic.List<String>();
                    using (SqlDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            result.Add(reader["name"].ToString());
                        }
                    }
                    return result.ToArray();
                }
                finally
                {
                    connection.Close();
                }
            }
        }
        /// <summary>
        /// Returns normally when the server accepts the string against master; any failure surfaces
        /// as the exception thrown by Open.
        /// </summary>
        public static void CheckConnection(String connectionString)
        {
            connectionString = ManageConnectionString.RemovePersistSecurityInfoAndSetMasterInitialCatalog(connectionString);
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                connection.Open();
                connection.Close();
            }
        }


        /// <summary>
        /// Lets one connection wrapper run either ExecuteNonQuery or ExecuteScalar on the command
        /// it prepares.
        /// </summary>
        delegate T ExecutingCommandMSSQL<T>(SqlCommand sqlCommand);

        static T _ExecuteCommandMSSQL<T>(String connectionString, String command, String parameter, ExecutingCommandMSSQL<T> executingCommandMSSQL)
        {
            connectionString = ManageConnectionString.RemovePersistSecurityInfoAndSetMasterInitialCatalog(connectionString);
            using (SqlConnection connection = new SqlConnection(connectionString))
            {
                connection.Open();
                try
                {
                    SqlCommand sqlCommand = new SqlCommand(command, connection);
                    if (parameter != null)
                    {
                        sqlCommand.Parameters.AddWithValue("@parameter", parameter);
                    }
                    return executingCommandMSSQL(sqlCommand);
                }
                finally
                {
                    connection.Close();
                }
            }
        }
        /// <summary>
        /// Returns the count ExecuteNonQuery reports.
        /// </summary>
        static Int32 _ExecuteCommandMSSQL(String connectionString, String command, String parameter)
        {
            return _ExecuteCommandMSSQL<Int32>(connectionString, command, parameter, sqlCommand => sqlCommand.ExecuteNonQuery());
        }
        static Object _ExecuteCommandMSSQLWithTheScalarResult(String connectionString, String command, String parameter)
        {
            return _ExecuteCommandMSSQL<Object>(connectionString, command, parameter, sqlCommand => sqlCommand.ExecuteScalar());
        }


        /// <summary>
        /// COUNT(*) comes back as a boxed Int32, so the cast holds. A matching name gives a nonzero
        /// count and true; no match gives 0 and false.
        /// </summary>
        public static Boolean ExistDatabase(String connectionString, String databaseName)
        {
            return (Int32)_ExecuteCommandMSSQLWithTheScalarResult(
                connectionString, "SELECT COUNT(*) FROM sysdatabases WHERE name = @parameter", databaseName) != 0;
        }


    }
}
