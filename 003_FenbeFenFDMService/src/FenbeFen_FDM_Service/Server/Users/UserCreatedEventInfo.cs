/*
 * User-creation notification, told apart only by type; carries UserEventInfo data.
 */
using System;
using FenbeFen_FDM_Service.Server.EventNotification;

namespace FenbeFen_FDM_Service.Server.Users
{
    [Serializable]
    public sealed class UserCreatedEventInfo: UserEventInfo
    {

    }
}
