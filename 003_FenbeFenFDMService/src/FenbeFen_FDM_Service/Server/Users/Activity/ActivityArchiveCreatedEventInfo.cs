/*
 * Event notification carrying an array of ActivityInfo records in addition to the EventInfo
 * fields.
 */
using System;
using FenbeFen_FDM_Service.Server.EventNotification;

namespace FenbeFen_FDM_Service.Server.Users.Activity
{
    [Serializable]
    public class ActivityArchiveCreatedEventInfo: EventInfo
    {
        #region Properties

        public ActivityInfo[] ActivityInfos
        {
            get;
            set;
        }

        #endregion
    }
}
