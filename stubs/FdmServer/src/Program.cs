// Stand-in for the FDM service, which cannot be had here: publishes IAuthentication at /Authentication over the IIOP stand-in.
using System;
using System.Collections;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using Ch.Elca.Iiop;

namespace FdmServer
{
    public static class Program
    {
        /// <summary>
        /// Listens on the loopback port (0 picks a free one) and publishes the service answering from
        /// the table file; returns the channel, whose channel data names the port.
        /// </summary>
        public static IiopServerChannel Start(int port, string tableFile)
        {
            Hashtable properties = new Hashtable();
            properties["port"] = port;
            properties["bindTo"] = System.Net.IPAddress.Loopback.ToString();
            properties["machineName"] = "localhost";
            IiopServerChannel channel = new IiopServerChannel(properties);
            ChannelServices.RegisterChannel(channel, false);
            RemotingServices.Marshal(new Authentication(Table.Load(tableFile)), "Authentication");
            return channel;
        }

        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("Использование: FdmServer.exe <порт> <файл таблицы>");
                return 1;
            }
            IiopServerChannel channel = Start(int.Parse(args[0]), args[1]);
            Console.WriteLine("Заглушка сервера FDM: {0}/Authentication", ((ChannelDataStore)channel.ChannelData).ChannelUris[0]);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
            return 0;
        }
    }
}
