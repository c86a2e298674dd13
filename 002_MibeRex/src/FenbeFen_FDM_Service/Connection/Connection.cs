/*
 * Opens a session with the FDM service in stages: it parses a semicolon-separated key=value
 * string, picks the first registered channel provider that accepts the URL value, and lets that
 * provider set up the channel. It then connects to the remote IAuthentication at that URL through
 * ObjectReferenceProxy and pings it. Finally it passes that root and the parsed settings to the
 * algorithm named by the Authentication key. Each failed stage returns its own negative code,
 * which GetErrorText turns into a message. Session keeps the result between calls.
 */
using System;
using System.Collections.Specialized;
using System.Runtime.Remoting;
using FenbeFen_FDM_Service.Server;
using nAuthentication = FenbeFen_FDM_Service.Server.Authentication;

namespace FenbeFen_FDM_Service.Connection
{
    /// <summary>
    /// A connection to the FDM service described by a "key=value;..." string: URL names the remote
    /// IAuthentication, Authentication the algorithm that signs in and opens the session.
    /// </summary>
    public class Connection
    {
        /// <summary>
        /// Kept raw and parsed again on every Connect call, so repeated calls see the same
        /// settings.
        /// </summary>
        private readonly string _ConnectionString;
        private ISession _Session;

        public Connection(string connectionString)
        {
            _ConnectionString = connectionString;
        }

        /// <summary>
        /// The session opened by the last successful Connect, null otherwise.
        /// </summary>
        public ISession Session
        {
            get
            {
                return _Session;
            }
        }

        /// <summary>
        /// Returns 0 on success, otherwise a negative code that GetErrorText explains.
        /// </summary>
        public int Connect()
        {
            // Cleared first, so a failed attempt never leaves behind a session from an earlier
            // successful call.
            _Session = null;
            StringDictionary parsedConnectionString = new StringDictionary();
            // Empty segments are dropped, and only the first '=' splits a pair, so values may
            // contain '='. A segment without '=' becomes a key with an empty value, and a repeated
            // key keeps its last value. StringDictionary keys are case-insensitive, so "url=" also
            // fills "URL".
            foreach (string pair in _ConnectionString.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int delimiter = pair.IndexOf('=');
                if (delimiter == -1)
                    parsedConnectionString[pair.Trim()] = string.Empty;
                else
                    parsedConnectionString[pair.Substring(0, delimiter).Trim()] = pair.Substring(delimiter + 1).Trim();
            }

            // A missing URL key yields null, which matches no provider and ends in -1.
            string url = parsedConnectionString["URL"];
            ChannelProviders.IProvider provider = null;
            foreach (ChannelProviders.IProvider candidate in ChannelProviders.Registry.Providers)
            {
                if (url != null && candidate.IsValidURL(url))
                {
                    provider = candidate;
                    break;
                }
            }
            if (provider == null)
                return -1;

            nAuthentication.IAuthentication accessRoot;
            try
            {
                // Any exception from the provider maps to -2, and nothing is retried.
                provider.Provide(parsedConnectionString);
            }
            catch (Exception)
            {
                return -2;
            }
            try
            {
                // Creating the proxy does not contact the server; Ping is the first real call, so
                // an unreachable server surfaces here as -3.
                accessRoot = (nAuthentication.IAuthentication)ObjectReferenceProxy.Wrap(RemotingServices.Connect(typeof(nAuthentication.IAuthentication), url));
                accessRoot.Ping();
            }
            catch (Exception)
            {
                return -3;
            }

            AuthenticationAlgorithms.IAlgorithm algorithm;
            try
            {
                // Only ArgumentException is mapped to -4; any other exception from the lookup
                // reaches the caller.
                algorithm = AuthenticationAlgorithms.Registry.Get(parsedConnectionString["Authentication"]);
            }
            catch (ArgumentException)
            {
                return -4;
            }
            try
            {
                _Session = algorithm.Connect(accessRoot, parsedConnectionString);
            }
            catch (Exception)
            {
                return -5;
            }
            // A null session counts as a failed sign-in, the same as an exception from the
            // algorithm.
            return _Session == null ? -5 : 0;
        }

        /// <summary>
        /// Covers every code Connect returns, plus -100, which Connect itself never returns. Any
        /// other number gets a generic text that includes it.
        /// </summary>
        public string GetErrorText(int errorCode)
        {
            switch (errorCode)
            {
                case 0:
                    return "Соединение с сервером FDM установлено";
                case -1:
                    return "Адрес сервера FDM не поддерживается ни одним каналом связи";
                case -2:
                    return "Не удалось открыть канал связи с сервером FDM";
                case -3:
                    return "Сервер FDM не отвечает";
                case -4:
                    return "Неизвестный способ входа на сервер FDM";
                case -5:
                    return "Вход на сервер FDM не выполнен";
                case -100:
                    return "Нет сеанса связи с сервером FDM";
                default:
                    return string.Format("Неизвестный код ошибки: {0}", errorCode);
            }
        }
    }
}
