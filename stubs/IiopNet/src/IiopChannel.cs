// Stand-in for IIOP.NET's IIOP channel, which cannot be had here: carries iiop:// calls over .NET Remoting's TCP transport.
using System.Collections;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Runtime.Remoting.Messaging;

namespace Ch.Elca.Iiop
{
    /// <summary>
    /// A client channel for iiop://host:port/uri URLs, and a server channel too when "port" is given.
    /// </summary>
    public class IiopChannel : IChannelSender, IChannelReceiver
    {
        private readonly TcpChannel _Tcp;

        public IiopChannel(IDictionary properties)
        {
            IDictionary tcpProperties = new Hashtable(properties);
            tcpProperties["name"] = "iiop";
            // Calls go out in .NET Remoting's own TCP format, not as GIOP messages the way
            // IIOP.NET sends them, so a peer can only be reached if it also runs this stub.
            _Tcp = new TcpChannel(tcpProperties, null, null);
        }

        public string ChannelName
        {
            get { return "iiop"; }
        }

        public int ChannelPriority
        {
            get { return _Tcp.ChannelPriority; }
        }

        public string Parse(string url, out string objectURI)
        {
            objectURI = null;
            return url != null && url.StartsWith("iiop://") ? ToIiop(_Tcp.Parse(ToTcp(url), out objectURI)) : null;
        }

        public IMessageSink CreateMessageSink(string url, object remoteChannelData, out string objectURI)
        {
            objectURI = null;
            ChannelDataStore channelData = remoteChannelData as ChannelDataStore;
            if (url == null && channelData != null)
            {
                foreach (string channelUri in channelData.ChannelUris)
                    if (channelUri.StartsWith("iiop://"))
                    {
                        url = channelUri;
                        break;
                    }
            }
            if (url == null || !url.StartsWith("iiop://"))
                return null;
            omg.org.CORBA.OrbServices.GetSingleton().InUse = true;
            IMessageSink sink = _Tcp.CreateMessageSink(ToTcp(url), null, out objectURI);
            return sink == null ? null : new MessageSink(this, sink);
        }

        /// <summary>
        /// Hands calls to the TCP transport with their iiop:// target URL turned into the object URI
        /// the server publishes.
        /// </summary>
        private class MessageSink : IMessageSink
        {
            private readonly IiopChannel _Channel;
            private readonly IMessageSink _NextSink;

            public MessageSink(IiopChannel channel, IMessageSink nextSink)
            {
                _Channel = channel;
                _NextSink = nextSink;
            }

            public IMessageSink NextSink
            {
                get { return _NextSink; }
            }

            public IMessage SyncProcessMessage(IMessage msg)
            {
                return _NextSink.SyncProcessMessage(ToObjectUri(msg));
            }

            public IMessageCtrl AsyncProcessMessage(IMessage msg, IMessageSink replySink)
            {
                return _NextSink.AsyncProcessMessage(ToObjectUri(msg), replySink);
            }

            private IMessage ToObjectUri(IMessage msg)
            {
                string uri = msg.Properties["__Uri"] as string;
                string objectURI;
                if (uri != null && _Channel.Parse(uri, out objectURI) != null)
                    msg.Properties["__Uri"] = objectURI;
                return msg;
            }
        }

        /// <summary>
        /// The iiop:// URLs the server part listens on; null for a client-only channel.
        /// </summary>
        public object ChannelData
        {
            get
            {
                ChannelDataStore tcpData = _Tcp.ChannelData as ChannelDataStore;
                if (tcpData == null)
                    return null;
                string[] urls = new string[tcpData.ChannelUris.Length];
                for (int i = 0; i < urls.Length; i++)
                    urls[i] = ToIiop(tcpData.ChannelUris[i]);
                return new ChannelDataStore(urls);
            }
        }

        public string[] GetUrlsForUri(string objectURI)
        {
            string[] urls = _Tcp.GetUrlsForUri(objectURI);
            for (int i = 0; i < urls.Length; i++)
                urls[i] = ToIiop(urls[i]);
            return urls;
        }

        public void StartListening(object data)
        {
            _Tcp.StartListening(data);
        }

        public void StopListening(object data)
        {
            _Tcp.StopListening(data);
        }

        private static string ToTcp(string iiopUrl)
        {
            return "tcp" + iiopUrl.Substring(4);
        }

        private static string ToIiop(string tcpUrl)
        {
            return tcpUrl == null ? null : "iiop" + tcpUrl.Substring(3);
        }
    }

    public class IiopClientChannel : IiopChannel
    {
        public IiopClientChannel() : base(new Hashtable())
        {
        }
    }

    public class IiopServerChannel : IiopChannel
    {
        public IiopServerChannel(IDictionary properties) : base(properties)
        {
        }
    }
}
