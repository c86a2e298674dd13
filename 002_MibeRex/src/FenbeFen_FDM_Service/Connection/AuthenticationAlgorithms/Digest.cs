/*
 * Digest authentication algorithm that opens an authentication context under the name "Digest" and
 * asks it for a session straight away, without exchanging any steps and without reading the
 * connection string.
 */
using nAuthentication = FenbeFen_FDM_Service.Server.Authentication;
using System.Collections.Specialized;
using System.Security.Cryptography;

namespace FenbeFen_FDM_Service.Connection.AuthenticationAlgorithms {
  // See http://en.wikipedia.org/wiki/Digest_access_authentication
  internal class Digest : IAlgorithm {

    public string Name {
      get {
        return "Digest";
      }
    }

    public CredentialUsage LoginUsage {
      get {
        return CredentialUsage.CanBeUsed;
      }
    }

    public CredentialUsage PasswordUsage {
      get {
        return CredentialUsage.CanBeUsed;
      }
    }

    /// <summary>
    /// The context is disposed once the session has been returned, and the parsed connection string
    /// parameters are ignored.
    /// </summary>
    public Server.ISession Connect(nAuthentication.IAuthentication accessRoot, StringDictionary parsedConnectionString) {
      using(nAuthentication.IAuthenticationContext authenticationContext = accessRoot.GetAuthenticationContext(Name)) {
        return authenticationContext.GetSession();
      }
    }

    private readonly SHA1 _hasher = SHA1.Create();
    private readonly RNGCryptoServiceProvider _nonceGenerator = new RNGCryptoServiceProvider();

    public void HideCredentials(StringDictionary parsedConnectionString) {
    }
  }
}
