namespace GarneNo.net {
    /// <summary>
    /// Database type
    /// </summary>
    public enum DataBaseType {
        /// <summary>
        /// MySQL Server
        /// </summary>
        MySQL,

        /// <summary>
        /// Microsoft SQL Server
        /// </summary>
        MSSQL
    };
}
