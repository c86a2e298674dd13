/*
 * Serializable flat record for a service user. It holds an ID, personal data, company and area,
 * the role as both an enum and a text, a status as text and as an ID, and a PIN code with its own
 * IDs. No property checks or links values, so RoleType and Role can disagree.
 */
using System;

namespace FenbeFen_FDM_Service.Server.Services
{
    [Serializable]
    public class ServiceUserInformation2
    {
		#region Properties

		public long ID
		{
			get;
			set;
		}
		public string PersonalNumber
		{
			get;
			set;
		}
		public string FirstName
		{
			get;
			set;
		}
		public string LastName
		{
			get;
			set;
		}
		public string Company
		{
			get;
			set;
		}
		public string Area
		{
			get;
			set;
		}
        public ServiceUserRoleEnum RoleType
        {
            get;
            set;
        }
		public string Role
		{
			get;
			set;
		}
		public string Status
		{
			get;
			set;
		}
		public string Description
		{
			get;
			set;
		}
		public DateTime Date
		{
			get;
			set;
		}
		public string UserPinCode
		{
			get;
			set;
		}
		public long UserPinID
		{
			get;
			set;
		}
		public long UserPinDateID
		{
			get;
			set;
		}
		public long StatusID
		{
			get;
			set;
		}
		#endregion
    }
}
