namespace FenbeFen_FDM_Service.Server.Authentication
{
    /// <summary>
    /// authentication status enum
    /// </summary>
    public enum AuthenticationStatusEnum
    {
        /// <summary>
        /// the authentication method succeeded
        /// </summary>
        Success,

        /// <summary>
        /// authentication method failed
        /// </summary>
        Failure,

        /// <summary>
        /// authentication method adviced to the next steps
        /// </summary>
        Continue,

        /// <summary>
        /// the user id is expired
        /// </summary>
        Expired,

        /// <summary>
        /// the account of user disabled to access
        /// </summary>
        AccountDisabled,


        /// <summary>
        /// the password is expired
        /// </summary>
        ChangePassword
    }

    /// <summary>
    /// defines the interface for the session manager
    /// </summary>
    public interface IAuthentication
    {
        /// <summary>
        /// the list of the supported authentication methods
        /// </summary>        
        string[] SupportedMethods { get; }

        /// <summary>
        /// the method that returns the authentication context
        /// </summary>
        /// <param name="authenticationMethod">
        ///    the name of the authentication method supported by the authentication service
        /// </param>
        IAuthenticationContext GetAuthenticationContext(string authenticationMethod);

        /// <summary>
        /// to ensure the service still alive
        /// </summary>
        void Ping();
    }


    /// <summary>
    /// defines the interface for the authenticator context
    /// </summary>
    public interface IAuthenticationContext : System.IDisposable
    {
        /// <summary>
        /// the method that gets one step of authentication
        /// </summary>
        /// <param name="authenticationData">input/output parameter that returns the new authentication data if method returns Continue</param>
        AuthenticationStatusEnum Step(ref object authenticationData);

        /// <summary>
        /// the method that returns the session object, it has not to be called in case of failure.
        /// </summary>
        ISession GetSession();
    }


}
