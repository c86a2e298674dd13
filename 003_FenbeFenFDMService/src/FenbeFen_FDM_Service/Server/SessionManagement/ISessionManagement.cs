using System;
namespace FenbeFen_FDM_Service.Server.SessionManagement
{
    /// <summary>
    /// struct that contains infos relative to a session
    /// associated to a client
    /// </summary>
    [Serializable]
    public struct SessionInfo
    {
        /// <summary>
        /// session id 
        /// </summary>
        public int SessionID;

        /// <summary>
        /// creation time
        /// </summary>
        public DateTime CreationTime;

        /// <summary>
        /// last activity time
        /// </summary>
        public DateTime LastAccessTime;

        /// <summary>
        /// expiration time
        /// </summary>
        public DateTime ExpirationTime;

        /// <summary>
        /// is the session still active
        /// </summary>
        public bool Active;

        /// <summary>
        /// user id
        /// </summary>
        public long CreatorID;

        /// <summary>
        /// user full name
        /// </summary>
        public string CreatorName;

        /// <summary>
        /// network address of the client
        /// </summary>
        public string CreatorNetworkAddress;

        /// <summary>
        /// client host name
        /// </summary>
        public string CreatorNetworkHostName;

        /// <summary>
        /// User Service ID eg PIN
        /// </summary>
        public string Usid;

        /// <summary>
        /// initial role
        /// </summary>
        public Users.UserRole InitialRole;

        /// <summary>
        /// current role
        /// </summary>
        public Users.UserRole CurrentRole;
    }


    /// <summary>
    /// session termination reasons
    /// </summary>
    public enum SessionTerminationReason
    {
        /// <summary>
        /// stop service
        /// </summary>
        ServerShutdown,

        /// <summary>
        /// time out
        /// </summary>
        Timeout,

        /// <summary>
        /// owner
        /// </summary>
        ClosedByOwner
    }

    /// <summary>
    /// the interface for the session management service
    /// all sessions are created through the OpenSession from the authentication module
    /// </summary>
    public interface ISessionManagement
    {
        /// <summary>
        /// current session info object
        /// </summary>
        SessionInfo CurrentSessionInfo { get; }

    }
}
