/*
 * Serializable record of one logged activity. It holds an ID, the usage both as ActivityUsageEnum
 * and as text, a time, an initiator, a description, an assignment, and the IDs of two stations. No
 * property validates or links values, so ActivityUsage and Usage can differ.
 */
using System;

namespace FenbeFen_FDM_Service.Server.Users.Activity
{
    [Serializable]
    public class ActivityInfo
    {
        #region Properties

        public long ID
        {
            get;
            set;
        }
        public ActivityUsageEnum ActivityUsage
        {
            get;
            set;
        }
        public DateTime DateTime
        {
            get;
            set;
        }
        public string Usage
        {
            get;
            set;
        }
        public string Initiator
        {
            get;
            set;
        }
        public string Description
        {
            get;
            set;
        }
        public long Station1ID
        {
            get;
            set;
        }
        public long Station2ID
        {
            get;
            set;
        }
        public string Assignment
        {
            get;
            set;
        }
        #endregion
    }
}
