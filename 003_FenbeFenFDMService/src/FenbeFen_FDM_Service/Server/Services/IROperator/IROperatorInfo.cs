/*
 * Serializable record for an IR operator: its ID, role ID and role description, operator number
 * and description.
 */
using System;

namespace FenbeFen_FDM_Service.Server.Services.IROperator
{
    [Serializable]
    public class IROperatorInfo
    {
		#region Properties
		public long ID
		{
			get;
			set;
		}
		public long IDRole
		{
			get;
			set;
		}
		public int IROperatorNr
		{
			get;
			set;
		}
		public string Description
		{
			get;
			set;
		}
		public string RoleDescription
		{
			get;
			set;
		}
		#endregion
    }
}
