/*
 * Pairs a session archive row with the display name of its role.
 */
using System;

namespace FenbeFen_FDM_Service.Server.Users
{
    [Serializable]
	public class UserSessionInfo
	{
		#region Properties
		public UserSessionArchive UserSessionArchive
		{
			get;
			set;
		}
		public string RoleName
		{
			get;
			set;
		}
		#endregion
	}
}
