/*
 * Builds ADO.NET objects for the chosen database kind, returning MySqlClient or SqlClient classes
 * through the common DbDataAdapter and DbConnection base types, so callers need not reference
 * either provider.
 */
namespace GarneNo.net
{
    using System.Data.Common;
    using System.Data.SqlClient;

    using MySql.Data.MySqlClient;

    public static class DataBaseFactory
    {
        public static DbDataAdapter GetDataAdapter(DataBaseType type, string connectionString, string commandText)
        {
            switch (type)
            {
                case DataBaseType.MySQL:
                    return new MySqlDataAdapter(commandText, connectionString);
                case DataBaseType.MSSQL:
                    return new SqlDataAdapter(commandText, connectionString);
            }
            // Kinds other than MySQL and MSSQL fall through to null in both methods, so callers
            // must check the result.
            return null;
        }

        public static DbConnection GetConnection(DataBaseType type, string connectionString)
        {
            switch (type)
            {
                case DataBaseType.MySQL:
                    return new MySqlConnection(connectionString);
                case DataBaseType.MSSQL:
                    return new SqlConnection(connectionString);
            }
            return null;
        }
    }
}
