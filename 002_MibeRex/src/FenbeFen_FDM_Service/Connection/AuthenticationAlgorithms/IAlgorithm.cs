/*
 * Contract for a named authentication algorithm: whether a login and a password may be used with
 * it, how it turns an authentication root into a session, and how it hides credentials in parsed
 * connection strings.
 */
using nAuthentication = FenbeFen_FDM_Service.Server.Authentication;
using System.Collections.Specialized;

namespace FenbeFen_FDM_Service.Connection.AuthenticationAlgorithms {
  public enum CredentialUsage {
    NotUsed,
    CanBeUsed,
    AlwaysUsed
  }

  public interface IAlgorithm {
    string Name { get; }

    CredentialUsage LoginUsage { get; }

    CredentialUsage PasswordUsage { get; }

    Server.ISession Connect(nAuthentication.IAuthentication accessRoot, StringDictionary parsedConnectionString);

    void HideCredentials(StringDictionary parsedConnectionString);
  }
}
