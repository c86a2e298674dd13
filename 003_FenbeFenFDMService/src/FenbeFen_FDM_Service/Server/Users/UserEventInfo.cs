/*
 * Base for user notifications, adding an array of User objects to the EventInfo fields.
 */
using System;
using FenbeFen_FDM_Service.Server.EventNotification;

namespace FenbeFen_FDM_Service.Server.Users
{
    [Serializable]
    public class UserEventInfo: EventInfo
    {
        #region Properties

        public User[] Users
        {
            get;
            set;
        }

        #endregion
    }
}
