/*
 * Notification carrying an array of UserSessionArchive rows alongside the EventInfo fields.
 */
using System;
using FenbeFen_FDM_Service.Server.EventNotification;

namespace FenbeFen_FDM_Service.Server.Users
{
    [Serializable]
    public sealed class UserSessionArchiveChangedEventInfo : EventInfo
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
