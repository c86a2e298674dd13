/*
 * Serializable record for a service user, holding a PIN, a ServiceUserRoleEnum role, a personal
 * number and a last name.
 */
using System;

namespace FenbeFen_FDM_Service.Server.Services
{
    [Serializable]
    public class ServiceUserInformation
    {
		#region Properties

		public string Pin
		{
			get;
			set;
		}
        public ServiceUserRoleEnum ServiceUserRole
        {
            get;
            set;
        }
        public string PersonalNumber
        {
            get;
            set;
        }
        public string LastName
        {
            get;
            set;
        }

		#endregion
    }
}
