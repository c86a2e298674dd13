using System;
namespace FenbeFen_FDM_Service.Server.Users.Activity
{
    /// <summary>
    /// ActivityUsageEnum
    /// </summary>
    [Serializable]
    public enum ActivityUsageEnum
    {
        /// <summary>
        /// the principal purpose of the activity is not specified
        /// </summary>
        None, 

        /// <summary>
        /// the activity is used for a cash service
        /// </summary>
        Cash,

        /// <summary>
        /// the activity is used for trolly service
        /// </summary>
        Trolly,

        /// <summary>
        /// the activity is used for administration
        /// </summary>
        Administrator,

        /// <summary>
        /// the activity is used for trolly online/offline
        /// </summary>
        TrollyOnlineOffline,

    }
}
