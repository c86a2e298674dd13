/*
 * Carries the data shared by serializable event notifications: a timestamp, the User who caused
 * the event, and an array of string labels.
 */
using System;
using FenbeFen_FDM_Service.Server.Users;

namespace FenbeFen_FDM_Service.Server.EventNotification
{
    [Serializable]
    public class EventInfo
    {
        #region Properties

        public DateTime Timestamp
        {
            get;
            set;
        }
        public User Author
        {
            get;
            set;
        }
        public string[] Labels
        {
            get;
            set;
        }

        #endregion
    }
}
