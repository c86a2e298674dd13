/*
 * Maps a row of the dbo.UserSessionArchive table through LINQ to SQL. It holds a generated ID, a
 * user ID and name, a session identifier string, login and logoff times, a role, a network origin
 * and an active flag.
 */
using System;

namespace FenbeFen_FDM_Service.Server.Users
{
    [Serializable]
    [System.Data.Linq.Mapping.Table(Name = "dbo.UserSessionArchive")]
    public class UserSessionArchive
    {
		#region Columns
        [System.Data.Linq.Mapping.Column(DbType = "BigInt NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, AutoSync = System.Data.Linq.Mapping.AutoSync.OnInsert, UpdateCheck = System.Data.Linq.Mapping.UpdateCheck.Never)]
		public long iID
		{
			get;
			set;
		}
        [System.Data.Linq.Mapping.Column(DbType = "BigInt NOT NULL", UpdateCheck = System.Data.Linq.Mapping.UpdateCheck.Never)]
        public long iUserID
        {
            get;
            set;
        }
        [System.Data.Linq.Mapping.Column(DbType = "NVarChar(200) NOT NULL", CanBeNull = false, UpdateCheck = System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string cUserName
        {
            get;
            set;
        }
        /// <summary>
        /// Session identifier text, which the column limits to 64 characters.
        /// </summary>
        [System.Data.Linq.Mapping.Column(DbType = "NVarChar(64) NOT NULL", CanBeNull = false, UpdateCheck = System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string cUSID
        {
            get;
            set;
        }
		[System.Data.Linq.Mapping.Column(DbType = "DateTime NULL", UpdateCheck = System.Data.Linq.Mapping.UpdateCheck.Never)]
        public DateTime tLoginDateTime
        {
            get;
            set;
        }
		/// <summary>
		/// Nullable in the object, so a row whose logoff column is NULL can be loaded and written
		/// back.
		/// </summary>
		[System.Data.Linq.Mapping.Column(DbType = "DateTime NULL", UpdateCheck = System.Data.Linq.Mapping.UpdateCheck.Never)]
        public DateTime? tLogoffDateTime
        {
            get;
            set;
        }
        /// <summary>
        /// Stored role code; the Role property below reads and writes this same value.
        /// </summary>
        [System.Data.Linq.Mapping.Column(DbType = "BigInt NOT NULL", UpdateCheck = System.Data.Linq.Mapping.UpdateCheck.Never)]
        public long iRoleID
        {
            get;
            set;
        }
        /// <summary>
        /// Not mapped to a column. It casts iRoleID to and from UserRole, so the two views always
        /// agree.
        /// </summary>
        public UserRole Role
        {
            get
            {
                return (UserRole)iRoleID;
            }
            set
            {
                iRoleID = (long)value;
            }
        }
		[System.Data.Linq.Mapping.Column(DbType = "NVarChar(200) NOT NULL", CanBeNull = false, UpdateCheck = System.Data.Linq.Mapping.UpdateCheck.Never)]
        public string cNetworkOrigin
        {
            get;
            set;
        }
        [System.Data.Linq.Mapping.Column(DbType = "Bit NOT NULL", UpdateCheck = System.Data.Linq.Mapping.UpdateCheck.Never)]
        public bool lActive
		{
			get;
			set;
		}
        #endregion
	}
}
