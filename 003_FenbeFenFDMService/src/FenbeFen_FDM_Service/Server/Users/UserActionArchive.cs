/*
 * Maps a row of the dbo.UserActionArchive table: a generated ID, a user ID and name, an action
 * code, an action timestamp and an active flag, all marked to skip update checks.
 */
using System;

namespace FenbeFen_FDM_Service.Server.Users
{
    [Serializable]
    [System.Data.Linq.Mapping.Table(Name = "dbo.UserActionArchive")]
    public class UserActionArchive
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
        /// Stored action code; the Action property reads and writes this same value.
        /// </summary>
        [System.Data.Linq.Mapping.Column(DbType = "BigInt NOT NULL", UpdateCheck = System.Data.Linq.Mapping.UpdateCheck.Never)]
        public long iAction
        {
            get;
            set;
        }
        /// <summary>
        /// Not mapped to a column. It casts iAction to and from UserActionEnum, so a stored code
        /// with no defined name still comes back as an unnamed enum value instead of an error.
        /// </summary>
        public UserActionEnum Action
        {
            get
            {
                return (UserActionEnum)iAction;
            }
            set
            {
                iAction = (long)value;
            }
        }
        [System.Data.Linq.Mapping.Column(DbType = "DateTime NOT NULL", UpdateCheck = System.Data.Linq.Mapping.UpdateCheck.Never)]
        public DateTime tActionDateTime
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
