/*
 * Tests Resolver and Connection against an FDM service started in this process by a shared class
 * fixture, which loads a temporary table of host, box and address rows. Most tests build a
 * resolver through Connected, which asserts that Init returns 0. Other tests use addresses where
 * sign-in cannot succeed. Each outcome is checked as an integer code plus the text GetErrorText
 * gives for it, along with the output arrays and the session state.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Remoting.Channels;
using FenbeFen_FDM_Service.Connection;
using SelleNix;
using Xunit;

namespace Tests.SelleNix
{
    /// <summary>
    /// The FDM service stand-in, started in this process on a free loopback port.
    /// </summary>
    public class FdmServiceFixture
    {
        public readonly string Port;

        public FdmServiceFixture()
        {
            string table = Path.GetTempFileName();
            // Each row is host, box, address; host-a holds two boxes and host-b one, which fixes
            // the counts the tests expect.
            File.WriteAllLines(table, new[] { "host-a BOX01 10.0.1.11", "host-a BOX02 10.0.1.12", "host-b BOX03 10.0.2.13" });
            // Port 0 lets the system pick a free port; the port is read back as the text after the
            // last colon of the first channel URI, so a URI ending in ":49152" gives "49152".
            string url = ((ChannelDataStore)FdmServer.Program.Start(0, table).ChannelData).ChannelUris[0];
            Port = url.Substring(url.LastIndexOf(':') + 1);
        }
    }

    /// <summary>
    /// IClassFixture makes xUnit build one FdmServiceFixture for all tests in this class, so every
    /// test shares the same server and table.
    /// </summary>
    public class ResolverTests : IClassFixture<FdmServiceFixture>
    {
        private readonly FdmServiceFixture _Service;

        public ResolverTests(FdmServiceFixture service)
        {
            _Service = service;
        }

        private Resolver Connected()
        {
            Resolver resolver = new Resolver();
            Assert.Equal(0, resolver.Init("localhost", _Service.Port));
            return resolver;
        }

        /// <summary>
        /// A failed Connect must return the given code, leave Session null and map that code to the
        /// given text.
        /// </summary>
        private static void AssertFails(Connection connection, int code, string text)
        {
            Assert.Equal(code, connection.Connect());
            Assert.Null(connection.Session);
            Assert.Equal(text, connection.GetErrorText(code));
        }

        [Fact]
        public void InitSignsInWithDigestAndOpensSession()
        {
            Resolver resolver = Connected();
            Assert.NotNull(resolver.Connection.Session);
            Assert.Equal("Соединение с сервером FDM установлено", resolver.GetErrorText(0));
        }

        [Fact]
        public void ResolveGivesTheAddressOfEachBoxOnItsHost()
        {
            string[] addresses;
            // The third pair asks for BOX03 on host-a, but the table puts it on host-b, so its
            // slot stays null and only 2 of the 3 resolve.
            Assert.Equal(2, Connected().Resolve(new[] { "BOX02", "BOX03", "BOX03" }, new[] { "host-a", "host-b", "host-a" }, out addresses));
            Assert.Equal(new[] { "10.0.1.12", "10.0.2.13", null }, addresses);
        }

        [Fact]
        public void MigratedHostsAndTheirBoxesComeFromTheSession()
        {
            Resolver resolver = Connected();
            string[] hosts, boxes;
            Assert.Equal(2, resolver.GetMigratedObtelixHosts(out hosts));
            Assert.Equal(new[] { "host-a", "host-b" }, hosts);
            Assert.Equal(2, resolver.GetMigratedObtelixBoxes("host-a", out boxes));
            Assert.Equal(new[] { "BOX01", "BOX02" }, boxes);
        }

        [Fact]
        public void ConnectFailsWithACodeAndItsText()
        {
            string url = "URL=iiop://localhost:" + _Service.Port + "/Authentication";
            // An http URL fails with -1 before the sign-in method matters; Kerberos gets -4 as an
            // unknown method.
            AssertFails(new Connection("Authentication=Digest;URL=http://localhost:" + _Service.Port + "/Authentication"), -1, "Адрес сервера FDM не поддерживается ни одним каналом связи");
            AssertFails(new Connection("Authentication=Kerberos;" + url), -4, "Неизвестный способ входа на сервер FDM");
            // The stand-in offers Digest only, so it refuses a Windows context.
            AssertFails(new Connection("Authentication=Windows;" + url), -5, "Вход на сервер FDM не выполнен");
        }

        [Fact]
        public void ServerThatDoesNotAnswerLeavesNoSession()
        {
            // Binding port 0 and stopping at once gives a loopback port with nothing listening, so
            // Init returns -3.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int deadPort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            Resolver resolver = new Resolver();
            Assert.Equal(-3, resolver.Init("localhost", deadPort.ToString()));
            Assert.Equal("Сервер FDM не отвечает", resolver.GetErrorText(-3));
            string[] addresses, hosts, boxes;
            // With no session every call returns -100; Resolve leaves addresses null while the
            // host and box lists come back empty.
            Assert.Equal(-100, resolver.Resolve(new[] { "BOX01" }, new[] { "host-a" }, out addresses));
            Assert.Null(addresses);
            Assert.Equal(-100, resolver.GetMigratedObtelixHosts(out hosts));
            Assert.Empty(hosts);
            Assert.Equal(-100, resolver.GetMigratedObtelixBoxes("host-a", out boxes));
            Assert.Empty(boxes);
            Assert.Equal("Нет сеанса связи с сервером FDM", resolver.GetErrorText(-100));
        }

        [Fact]
        public void ResolveBeforeInitThrows()
        {
            string[] addresses;
            // Without Init, Resolve is expected to throw NullReferenceException instead of
            // returning the -100 it gives after a failed Init.
            Assert.Throws<NullReferenceException>(() => new Resolver().Resolve(new[] { "BOX01" }, null, out addresses));
        }
    }
}
