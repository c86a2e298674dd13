// Stand-in for the FDM service's sign-in and session, which cannot be had here: answers the look-ups from a table file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using FenbeFen_FDM_Service.Server;
using FenbeFen_FDM_Service.Server.Authentication;

namespace FdmServer
{
    /// <summary>
    /// The table file: one row per line, "host box address" separated by blanks.
    /// </summary>
    public class Table
    {
        public readonly List<string[]> Rows = new List<string[]>();

        public static Table Load(string file)
        {
            Table table = new Table();
            foreach (string line in File.ReadAllLines(file))
            {
                string[] row = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (row.Length == 3)
                    table.Rows.Add(row);
            }
            return table;
        }
    }

    public class Authentication : MarshalByRefObject, IAuthentication
    {
        private readonly Table _Table;

        public Authentication(Table table)
        {
            _Table = table;
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        public string[] SupportedMethods
        {
            get { return new string[] { "Digest" }; }
        }

        public IAuthenticationContext GetAuthenticationContext(string authenticationMethod)
        {
            if (authenticationMethod != "Digest")
                throw new NotSupportedException("Способ входа не поддерживается: " + authenticationMethod);
            return new DigestContext(_Table);
        }

        public void Ping()
        {
        }
    }

    /// <summary>
    /// Digest with no exchange steps: the session is given at once.
    /// </summary>
    public class DigestContext : MarshalByRefObject, IAuthenticationContext
    {
        private readonly Table _Table;

        public DigestContext(Table table)
        {
            _Table = table;
        }

        public AuthenticationStatusEnum Step(ref object authenticationData)
        {
            return AuthenticationStatusEnum.Success;
        }

        public ISession GetSession()
        {
            return new Session(_Table);
        }

        public void Dispose()
        {
            RemotingServices.Disconnect(this);
        }
    }

    public class Session : MarshalByRefObject, ISession
    {
        private static int _LastSessionID;
        private static readonly string _ServerUid = Guid.NewGuid().ToString();
        private readonly Table _Table;
        private readonly int _SessionID = System.Threading.Interlocked.Increment(ref _LastSessionID);

        public Session(Table table)
        {
            _Table = table;
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }

        public void Ping()
        {
        }

        public DateTime CurrentUtcDateTime
        {
            get { return DateTime.UtcNow; }
        }

        public int SessionID
        {
            get { return _SessionID; }
        }

        public string ValidateClientApplication(string clientApplicationFormalName, string clientApplicationDisplayName, string clientApplicationVersion)
        {
            return _ServerUid;
        }

        public string ServerUid
        {
            get { return _ServerUid; }
        }

        public void AsyncDispose()
        {
            Dispose();
        }

        public void Dispose()
        {
            RemotingServices.Disconnect(this);
        }

        public object GetInterface(string name)
        {
            return null;
        }

        /// <summary>
        /// The address of each box on the host at the same index (any host when hosts has none
        /// there); null for a box the table lacks.
        /// </summary>
        public int Resolve(string[] boxes, string[] hosts, out string[] resolvedAddresses)
        {
            resolvedAddresses = new string[boxes.Length];
            int resolved = 0;
            for (int i = 0; i < boxes.Length; i++)
            {
                string host = hosts != null && i < hosts.Length ? hosts[i] : null;
                string[] row = _Table.Rows.FirstOrDefault(r => Same(r[1], boxes[i]) && (host == null || Same(r[0], host)));
                if (row != null)
                {
                    resolvedAddresses[i] = row[2];
                    resolved++;
                }
            }
            return resolved;
        }

        public int GetMigratedObtelixHosts(out string[] hosts)
        {
            hosts = _Table.Rows.Select(r => r[0]).Distinct(StringComparer.OrdinalIgnoreCase).ToArray();
            return hosts.Length;
        }

        public int GetMigratedObtelixBoxes(string hostName, out string[] boxes)
        {
            boxes = _Table.Rows.Where(r => Same(r[0], hostName)).Select(r => r[1]).ToArray();
            return boxes.Length;
        }

        private static bool Same(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }
    }
}
