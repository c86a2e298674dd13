namespace FenbeFen_FDM_Service.Server.Users
{
    /// <summary>
    /// user role enum
    /// </summary>
    public enum UserRole
    {
        /// <summary>
        /// the role of the administartor: all rights
        /// </summary>
        Administrator,

        /// <summary>
        /// the role of the supervisor: read only for all data
        /// </summary>
        Observer,

        /// <summary>
        /// the role for the station: used for recycling data between
        /// station
        /// </summary>
        Station
    }

    /// <summary>
    /// user action
    /// </summary>
    public enum UserActionEnum
    {
        /// <summary>
        /// user login event
        /// </summary>
        Login = 1,

        /// <summary>
        /// user logoff event
        /// </summary>
        Logoff = 2
    }

    /// <summary>
    /// management interface for users and roles                
    /// </summary>
    public interface IUserManagement
    {
        /// <summary>
        /// returns all users data except passwords
        /// </summary>
        User[] Users { get; }

        /// <summary>
        /// create a new user
        /// </summary>
        /// <param name="user">user object to create</param>
        long CreateUser(User user);

        /// <summary>
        /// modify user informations except the password
        /// </summary>
        void ChangeUser(User user);

        /// <summary>
        /// remove a user from db
        /// </summary>
        /// <param name="userID">the id of the user to remove</param>
        void RemoveUser(long userID);

        /// <summary>
        /// returns the users specified by the ids
        /// </summary>
        User[] GetUsers(params long[] userIDs);

        /// <summary>
        /// returns users specified by names
        /// </summary>
        /// <param name="names">a list of user names to search</param>        
        User[] FindUsers(params string[] names);

        /// <summary>
        /// checks if the user name already exist 
        /// </summary>
        /// <param name="userName">the name of type string</param>
        bool IsUserNameExist(string userName);

        /// <summary>
        /// returns all the role informations
        /// </summary>
        RoleInfo[] RoleInfos { get; }

        /// <summary>
        /// returns user infos for a particular role
        /// </summary>
        UserInfo[] GetUsersInfos(params UserRole[] roles);

        /// <summary>
        /// deactivates the user account. The user cannot access to the server
        /// </summary>
        /// <param name="userID">the id of the user to deactivate</param>
        void DeactiveteUsers(params long[] userID);

        /// <summary>
        /// returns the current user account. Null if the user has not been logged
        /// </summary>
        User CurrentUser { get; }


        /// <summary>
        /// switches the user role of the session
        /// </summary>
        void SwitchUserRole(UserRole role);

        /// <summary>
        /// method that validate the current user role. 
        /// if the current user role is not allowed method throws permission.
        /// </summary>
        void ValidateCurrentUserRole(UserRole userRole);

        /// <summary>
        /// gets a list of user sessions for Administration (who logged on/off the system)
        /// </summary>
        /// <param name="fromDate">from date</param>
        /// <param name="toDate">to date</param>
        UserSessionInfo[] GetUserSessionList(System.DateTime fromDate, System.DateTime toDate);

    }
}
