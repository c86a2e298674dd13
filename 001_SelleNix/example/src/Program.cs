/*
 * Command-line example that initializes a Resolver with the server and port arguments, then prints
 * each host from GetMigratedObtelixHosts, that host's boxes, and the address that Resolve gives
 * back for each box. It exits with 1 on a wrong argument count or a nonzero Init status, after
 * printing a message, and with 0 otherwise.
 */
using System;

namespace SelleNix.Example
{
    /// <summary>
    /// Connects to the FDM service given as "server port" and prints its hosts, their boxes and
    /// the boxes' addresses.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("Использование: SelleNix.Example.exe <сервер> <порт>");
                return 1;
            }
            Resolver resolver = new Resolver();
            int status = resolver.Init(args[0], args[1]);
            if (status != 0)
            {
                Console.WriteLine("Ошибка {0}: {1}", status, resolver.GetErrorText(status));
                return 1;
            }
            string[] hosts;
            resolver.GetMigratedObtelixHosts(out hosts);
            foreach (string host in hosts)
            {
                string[] boxes;
                resolver.GetMigratedObtelixBoxes(host, out boxes);
                Console.WriteLine("Узел {0}: {1}", host, string.Join(", ", boxes));
                // Each box is paired with its host at the same index, and addresses is read back
                // at those indexes, so all three arrays must stay the same length.
                string[] boxHosts = new string[boxes.Length];
                for (int i = 0; i < boxes.Length; i++)
                    boxHosts[i] = host;
                string[] addresses;
                resolver.Resolve(boxes, boxHosts, out addresses);
                for (int i = 0; i < boxes.Length; i++)
                    Console.WriteLine("  {0} -> {1}", boxes[i], addresses[i]);
            }
            return 0;
        }
    }
}
