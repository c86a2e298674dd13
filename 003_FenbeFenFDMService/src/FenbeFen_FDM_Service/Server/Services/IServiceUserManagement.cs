using System;
using System.ComponentModel;
namespace FenbeFen_FDM_Service.Server.Services
{
    /// <summary>
    /// pin status list
    /// </summary>
    [Serializable]
    public enum PinStatusTypeEnum : long
    {
        /// <summary>
        /// to avoid != in LINQ !!! DO NOT REMOVE !!!
        /// </summary>
        NoSelection = 1,

        //do not change ORDER moved from below !!
        Added = 2,

        /// <summary>
        /// The numbers are explicit, so each name keeps its value even if the members are
        /// reordered; changing a number changes what a stored or passed status ID means.
        /// </summary>
        Created = 3,

        Active = 4,

        Inactive = 5,

        Sick = 6,

        Holiday = 7,

        Incorrectly = 8,

        Close = 9,

        /// <summary>
        /// Disabled is the highest value; a new status added after it takes 11 and leaves the
        /// existing values unchanged.
        /// </summary>
        Disabled = 10
    }

    /// <summary>
    /// user role enum
    /// </summary>
    [TypeConverter(typeof(ServiceUserRoleConverter))]
    public enum ServiceUserRoleEnum : long
    {
        /// <summary>
        /// to avoid != in LINQ !!! DO NOT REMOVE !!!
        /// </summary>
        Undefined2 = 0,

        /// <summary>
        /// Undefined2 holds 0, which is the default of an unset field of this enum, so Undefined at
        /// 1 is a separate, explicitly chosen value.
        /// </summary>
        Undefined = 1,

        /// <summary>
        /// The role values start at 2, right after the two undefined values, and are fixed numbers,
        /// so ServiceUserRoleConverter and any stored role must agree on them.
        /// </summary>
        Administrator = 2,

        Cash = 3,

        Service = 4,

        Repair = 5,

    }

    /// <summary>
    /// the management interface for service users 
    /// </summary>
    public interface IServiceUserManagement
    {
        /// <summary>
        /// the method that returns the service user informations 
        /// </summary>
        ServiceUserInformation[] GetActiveServiceUserInformations();

        /// <summary>
        /// the method that returns the service user informations 
        /// </summary>
        ServiceUserInformation2[] GetActiveServiceUserInformations2(params PinStatusTypeEnum[] pinStatusTypes);

        /// <summary>
        /// returns the active ir operator serial codes 
        /// </summary>
        string[] IROperatorSerialCodes { get; }


        #region pin status

        /// <summary>
        /// update action of pin status
        /// </summary>
        /// <param name="serviceUserIDs">serviceUsers array ID</param>
        /// <param name="statusIDs">statuses array ID</param>
        void ChangeServiceUsersPinStatus(long[] serviceUserIDs, long[] statusIDs);

        #endregion

        #region service area

        /// <summary>
        /// ask if service area can be deleted.
        /// </summary>        
        /// <param name="areasIDs">
        ///    the array of the ids to delete that can be CompanyID or ServiceAreaID
        ///</param>
        /// <returns>
        ///     an array of bool, true: element can be deleted, false: elements cannot be deleted
        /// </returns>
        bool[] CanDeleteServiceAreas(params long[] areasIDs);

        #endregion

        #region company

        /// <summary>
        /// ask if company can be deleted.
        /// </summary>        
        /// <param name="companyIDs">
        ///    the array of the ids to delete
        ///</param>
        /// <returns>
        ///     an array of bool, true: element can be deleted, false: elements cannot be deleted
        /// </returns>
        bool[] CanDeleteCompanies(params long[] companyIDs);

        #endregion

    }

}
