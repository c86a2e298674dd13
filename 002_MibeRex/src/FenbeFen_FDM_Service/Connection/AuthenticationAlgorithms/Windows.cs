/*
 * Windows Negotiate authentication: takes Login and Password out of the parsed connection string
 * and opens a "Windows" authentication context. It then sends the login as the first step, gets a
 * stream back and runs a NegotiateStream client handshake over it. Finally it sends a null step
 * and returns the context's session. The two Step calls must stay on either side of the handshake.
 */
using nAuthentication = FenbeFen_FDM_Service.Server.Authentication;
using System.Collections.Specialized;
using System.Net;

namespace FenbeFen_FDM_Service.Connection.AuthenticationAlgorithms {
  // See:
  // [MS-NLMP]: NT LAN Manager (NTLM) Authentication Protocol: http://msdn.microsoft.com/en-us/library/cc236621.aspx
  // [MS-NTHT]: NTLM Over HTTP Protocol: http://msdn.microsoft.com/en-us/library/dd890388.aspx
  // [MC-NNEGO]: Negotiate Extension: http://msdn.microsoft.com/en-us/library/cc213836.aspx
  // [MS-SPNG]: Simple and Protected GSS-API Negotiation Mechanism (SPNEGO)": http://msdn.microsoft.com/en-us/library/cc226544.aspx
  // [MC-NSPI]: Name Service Provider Interface (NSPI) Protocol: http://msdn.microsoft.com/en-us/library/cc237040.aspx

  internal class Windows : IAlgorithm {

    public string Name {
      get {
        return "Windows";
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

    public Server.ISession Connect(nAuthentication.IAuthentication accessRoot, StringDictionary parsedConnectionString) {
      // The credentials are removed from the dictionary so that later readers of it no longer see
      // them.
      string login = parsedConnectionString["Login"];
      if(login != null) {
        parsedConnectionString.Remove("Login");
      }
      string password = parsedConnectionString["Password"];
      if(password != null) {
        parsedConnectionString.Remove("Password");
      }
      using(nAuthentication.IAuthenticationContext authenticationContext = accessRoot.GetAuthenticationContext(Name)) {
        object step = login;
        authenticationContext.Step(ref step);

        System.IO.Stream bufferedStream = new Server.IO.StreamWrapper(step as System.IO.Stream);

        NetworkCredential credentials;
        // A missing or empty login falls back to the process's default network credentials, so
        // Password is not used in that case.
        if(string.IsNullOrEmpty(login)) {
          credentials = CredentialCache.DefaultNetworkCredentials;
        }
        else {
          string domain = System.Environment.UserDomainName;
          int delimiter = login.IndexOfAny(new char[] { '\\', '/' });
          if(delimiter == -1) {
            delimiter = login.IndexOf('@');
            if(delimiter != -1) {
              domain = login.Substring(delimiter + 1);
              login = login.Substring(0, delimiter);
            }
          }
          else {
            domain = login.Substring(0, delimiter);
            login = login.Substring(delimiter + 1);
          }
          credentials = new NetworkCredential(login, password, domain);
        }

        // The NegotiateStream is built without leaving its inner stream open, so disposing it
        // after the handshake also closes the wrapped stream.
        using(System.Net.Security.NegotiateStream windowsStream = new System.Net.Security.NegotiateStream(bufferedStream)) {
          windowsStream.AuthenticateAsClient(
            credentials,
            string.Empty,
            System.Net.Security.ProtectionLevel.EncryptAndSign,
            System.Security.Principal.TokenImpersonationLevel.Identification
          );
        }
        // The second step passes null after the handshake has completed, and must come before
        // GetSession.
        step = null;

        authenticationContext.Step(ref step);
        return authenticationContext.GetSession();
      }
    }

    public void HideCredentials(StringDictionary parsedConnectionString) {
    }
  }
}
