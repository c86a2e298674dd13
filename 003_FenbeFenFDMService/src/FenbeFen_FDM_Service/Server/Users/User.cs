/*
 * Maps a row of the dbo.Users table through LINQ to SQL attributes and marks the type for both
 * binary and data-contract serialization. Clone makes a separate copy through a binary serialize
 * and deserialize round trip. ToString falls back to the type name when there is no user name.
 */
using System;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Runtime.Serialization;

namespace FenbeFen_FDM_Service.Server.Users
{
    [Serializable]
    [System.Data.Linq.Mapping.Table(Name = "dbo.Users")]
    [DataContract]
	public class User: System.ICloneable
	{
		#region Columns
        /// <summary>
        /// The database generates this primary key on insert, and AutoSync copies it back into the
        /// object at that point. UpdateCheck Never, set on every column, leaves all columns out of
        /// optimistic concurrency checks.
        /// </summary>
        [System.Data.Linq.Mapping.Column(DbType = "BigInt NOT NULL IDENTITY", IsPrimaryKey = true, IsDbGenerated = true, AutoSync = System.Data.Linq.Mapping.AutoSync.OnInsert, UpdateCheck = System.Data.Linq.Mapping.UpdateCheck.Never)]
		[DataMember]
        public long iID
		{
			get;
			set;
		}
        [System.Data.Linq.Mapping.Column(DbType = "NVarChar(200) NOT NULL", CanBeNull = false, UpdateCheck = System.Data.Linq.Mapping.UpdateCheck.Never)]
		[DataMember]
        public string cUserName
        {
            get;
            set;
        }
        [System.Data.Linq.Mapping.Column(DbType = "NVarChar(3500) NOT NULL", CanBeNull = false, UpdateCheck = System.Data.Linq.Mapping.UpdateCheck.Never)]
		[DataMember]
        public string cDescription
		{
			get;
			set;
		}
		[System.Data.Linq.Mapping.Column(DbType = "Bit NOT NULL", UpdateCheck = System.Data.Linq.Mapping.UpdateCheck.Never)]
		[DataMember]
        public bool lActive
		{
			get;
			set;
		}
        [System.Data.Linq.Mapping.Column(DbType = "DateTime NOT NULL", UpdateCheck = System.Data.Linq.Mapping.UpdateCheck.Never)]
        [DataMember]
        public DateTime tModification
		{
			get;
			set;
		}
        [System.Data.Linq.Mapping.Column(DbType = "BigInt NOT NULL", UpdateCheck = System.Data.Linq.Mapping.UpdateCheck.Never)]
        [DataMember]
        public long iModificationUserID
		{
			get;
			set;
		}
        [System.Data.Linq.Mapping.Column(DbType = "Int NOT NULL", UpdateCheck = System.Data.Linq.Mapping.UpdateCheck.Never)]
        [DataMember]
        public UserRole Role
        {
            get;
            set;
        }
		#endregion
		#region Overridden Methods
		public override string ToString()
		{
			// A null or empty user name shows as the type's full name from object.ToString.
			if (string.IsNullOrEmpty(cUserName))
                return base.ToString();
            return cUserName;
		}
		#endregion
        #region ICloneable Members

        public User Clone()
        {
            using (Stream mem = new MemoryStream())
            {
                // The Clone streaming context lets serialization callbacks tell a copy from other
                // uses. The result is deserialized from a memory stream into a new object graph.
                BinaryFormatter formatter = new BinaryFormatter { Context = new StreamingContext(StreamingContextStates.Clone) };
                formatter.Serialize(mem, this);
                mem.Position = 0;
                return (User)formatter.Deserialize(mem);
            }
        }

        #endregion

        #region ICloneable Members

        /// <summary>
        /// Explicit ICloneable implementation, so the interface returns the typed Clone result as
        /// an object.
        /// </summary>
        object ICloneable.Clone()
        {
            return this.Clone();
        }

        #endregion
    }
}
