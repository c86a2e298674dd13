/*
 * Serializable role descriptor whose Role property is only ID cast to UserRole, so both views
 * share one stored value; ToString shows that enum value.
 */
using System;
using System.ComponentModel;

namespace FenbeFen_FDM_Service.Server.Users
{
    [Serializable]
	public class RoleInfo
	{
		#region Properties
		public long ID
		{
			get;
			set;
		}
		public UserRole Role
		{
			get
			{
				return (UserRole)ID;
			}
			set
			{
				ID = (long)value;
			}
		}
		public string Name
		{
			get;
			set;
		}
		public string Description
		{
			get;
			set;
		}
		#endregion
		#region Overridden Methods
		public override string ToString()
		{
			return Role.ToString();
		}
		#endregion
	}
}
