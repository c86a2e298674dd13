/*
 * Same shape as the changed variant, an array of UserSessionArchive rows plus the EventInfo
 * fields, and told apart from it by type.
 */
using System;
using FenbeFen_FDM_Service.Server.EventNotification;

namespace FenbeFen_FDM_Service.Server.Users
{
    [Serializable]
    public sealed class UserSessionArchiveCreatedEventInfo : EventInfo
    {
        #region Properties

        public UserSessionArchive[] Archives
        {
            get;
            set;
        }

        #endregion
    }
}
