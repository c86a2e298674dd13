using System;

namespace FenbeFen_FDM_Service.Server
{
	///<summary>
	/// An interface to virtually maintain a session between a client and the server
	/// application and to retrieve object interfaces accordingly to the capabilities
    /// of the underlying object.
	///</summary>
    public interface ISession: IDisposable
    {
        ///<summary>
        /// Resets the ping timer.
        ///</summary>
		void Ping();
        ///<summary>
        /// Gets the session's current UTC timestamp.
        ///</summary>
        DateTime CurrentUtcDateTime
        {
            get;
        }
        ///<summary>
        /// Gets the session ID of the session.
        ///</summary>
        Int32 SessionID
        {
            get;
        }
        ///<summary>
        /// Validates the specified client application identifier.
        ///</summary>
        ///<param name="clientApplicationFormalName">The client application's formal name.</param>
        ///<param name="clientApplicationDisplayName">The client application's display name.</param>
        ///<param name="clientApplicationVersion">The client application's version.</param>
        ///<returns>The server's application key.</returns>
		string ValidateClientApplication(string clientApplicationFormalName, string clientApplicationDisplayName, string clientApplicationVersion);
        ///<summary>
        /// Gets the unique ID of the servers hosting the current session.
        ///</summary>
        string ServerUid
        {
            get;
        }
        ///<summary>
        /// Disposes the current session asynchronously.
        ///</summary>
        [System.Runtime.Remoting.Messaging.OneWay]
        void AsyncDispose();
        ///<summary>
        /// Gets the remote object interface for the specified interface name.
        ///</summary>
		///<param name="name">The assembly qualified name of the remote interface.</param>
		///<returns>The interface associated with the specified remote object name.</returns>
		object GetInterface(string name);
        ///<summary>
        /// Resolves the network addresses of the specified OBTELIX boxes and their hosting servers.
        ///</summary>
        ///<param name="boxes">The OBTELIX names of the OBTELIX boxes.</param>
        ///<param name="hosts">The names of the hosting servers.</param>
        ///<param name="resolvedAddresses">The resolved network addresses of the OBTELIX boxes and the remote managers's network addresses of their host computers.</param>
        ///<returns>The total number of resolved addresses.</returns>
		Int32 Resolve(String[] boxes, String[] hosts, out String[] resolvedAddresses);
        ///<summary>
        /// Gets all host names for which remote managers as the CalypsoNetworkBox OBTELIX edition exist.
        ///</summary>
        ///<param name="hosts">The host names.</param>
        ///<returns>The total number of host names.</returns>
		Int32 GetMigratedObtelixHosts(out String[] hosts);
        ///<summary>
        /// Gets all the OBTELIX boxes on a given host computer for which remote managers as the CalypsoNetworkBox OBTELIX edition exist.
        ///</summary>
        ///<param name="hostName">The host computer for which remote managers as the CalypsoNetworkBox OBTELIX edition exist.</param>
        ///<param name="boxes">The OBTELIX box names.</param>
        ///<returns>The total number of OBTELIX box names.</returns>
		Int32 GetMigratedObtelixBoxes(string hostName, out string[] boxes);
    }
}
