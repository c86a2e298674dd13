namespace GarneNo.net
{
    using System.Data.Common;
    using System.Data.SqlClient;

    using MySql.Data.MySqlClient;

    public static class DataBaseFactory
    {
        /// <summary>
        /// The adapter owns its own connection built from connectionString. The caller disposes of
        /// it. Returns null for any DataBaseType other than MySQL or MSSQL.
        /// </summary>
        public static DbDataAdapter GetDataAdapter(DataBaseType type, string connectionString, string commandText)
        {
            switch (type)
            {
                case DataBaseType.MySQL:
                    DbDataAdapter adapter = new MySqlDataAdapter(commandText, connectionString);
                    return adapter;
                case DataBaseType.MSSQL:
                    adapter = new SqlDataAdapter(commandText, connectionString);
                    return adapter;
            }
            return null;
        }

        /// <summary>
        /// Returns an unopened connection that the caller must open and dispose of. Any type other
        /// than MySQL or MSSQL gives null.
        /// </summary>
        public static DbConnection GetConnection(DataBaseType type, string connectionString)
        {
            switch (type)
            {
                case DataBaseType.MySQL:
                    DbConnection connection = new MySqlConnection(connectionString);
                    return connection;
                case DataBaseType.MSSQL:
                    connection = new SqlConnection(connectionString);
                    return connection;
            }
            return null;
        }
    }
}
