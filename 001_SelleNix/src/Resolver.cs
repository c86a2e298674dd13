/*
 * Wraps a remote service connection to resolve addresses and list migrated hosts and boxes. Init
 * turns the server name and port into an IIOP connection string, creates the connection and
 * returns its Connect result code. The other query methods pass their calls to the connection's
 * Session and return -100 when there is no session. Init must run before any other method, because
 * they all read the connection it creates.
 */
using FenbeFen_FDM_Service.Connection;
using System.Text;

namespace SelleNix
{
    public class Resolver
    {
        #region Fields

        private string _ServerName;
        private string _ServerPort;
        private FenbeFen_FDM_Service.Connection.Connection _Connection;

        #endregion Fields

        #region Constructors

        public Resolver()
        {
        }

        #endregion Constructors

        #region Properties

        public string ServerName
        {
            set
            {
                _ServerName = value;
            }
            get
            {
                return (_ServerName);
            }
        }

        public string ServerPort
        {
            set
            {
                _ServerPort = value;
            }
            get
            {
                return (_ServerPort);
            }
        }

        public FenbeFen_FDM_Service.Connection.Connection Connection
        {
            set
            {
                _Connection = value;
            }

            get
            {
                return (_Connection);
            }
        }

        #endregion Properties

        #region Public Methods
        public int Init(
            string serverName,
            string serverPort)
        {
            this.ServerName = serverName;
            this.ServerPort = serverPort;

            StringBuilder serverAddress = new StringBuilder();
            serverAddress.AppendFormat(
                "SafeSerialization=true;Authentication=Digest;URL=iiop://{0}:{1}/Authentication",
                serverName,
                serverPort);

            // Each Init call replaces the stored connection with a new one.
            _Connection = new FenbeFen_FDM_Service.Connection.Connection(serverAddress.ToString());

            // Connect's integer code is returned unchanged.
            return (_Connection.Connect());
        }
        public int Resolve(string[] boxes, string[] hosts, out string[] resolvedAddresses)
        {
            // The out parameter must be set before the early return, so callers get null with -100
            // here, while the two listing methods hand back an empty array.
            resolvedAddresses = null;
            if (_Connection.Session == null )
                return (-100);

            return (_Connection.Session.Resolve(boxes, hosts, out resolvedAddresses));
        }

        public int GetMigratedObtelixHosts(out string[] hosts)
        {
            if (_Connection.Session == null)
            {
                // An empty array rather than null on failure, so callers can iterate it directly.
                hosts = new string[0];
                return (-100);
            }

            return (_Connection.Session.GetMigratedObtelixHosts(out hosts));

        }
        public int GetMigratedObtelixBoxes(string hostName, out string[] boxes)
        {
            if (_Connection.Session == null)
            {
                boxes = new string[0];
                return (-100);
            }

            return (_Connection.Session.GetMigratedObtelixBoxes(hostName, out boxes));
        }

        /// <summary>
        /// No session check here, only the connection that Init created.
        /// </summary>
        public string GetErrorText(int errorCode)
        {
            return (_Connection.GetErrorText(errorCode));
        }
        #endregion Public Methods
    }
}
