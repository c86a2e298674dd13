/*
 * Serializable user summary with an ID, a name, a role as enum and as display name, and a
 * description.
 */
using System;

namespace FenbeFen_FDM_Service.Server.Users
{
    [Serializable]
	public class UserInfo
	{
		#region Properties
		public long ID
		{
			get;
			set;
		}
		public string UserName
		{
			get;
			set;
		}
		public string RoleName
		{
			get;
			set;
		}
		public UserRole Role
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
	}
}
