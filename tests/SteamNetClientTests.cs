/*
 * Tests the two network checks against a loopback TCP listener that acts as the web server or
 * proxy. Each test starts a check, answers its one connection with a fixed status, asserts on the
 * request line and then on the result. A 200, or a 302 with a Location header, must count as
 * accessible, while a bare 302 or a 404 must not.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Xunit;

namespace Steam_Desktop_Authenticator
{
    public class SteamNetClientTests
    {
        static TcpListener Listen()
        {
            // Port 0 lets the system pick a free port, which the tests read back from
            // LocalEndpoint.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            return listener;
        }

        // Reads one whole request, answers it and gives back its first line.
        static async Task<string> Serve(TcpListener listener, string answer)
        {
            using (TcpClient client = await listener.AcceptTcpClientAsync())
            {
                StreamReader reader = new StreamReader(client.GetStream());
                string first = await reader.ReadLineAsync();
                while (await reader.ReadLineAsync() != "") { }
                await client.GetStream().WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 " + answer + "\r\nContent-Length: 0\r\n\r\n"));
                return first;
            }
        }

        [Theory(Timeout = 20000)]
        [InlineData("200 OK", true)]
        [InlineData("302 Found\r\nLocation: /", true)]
        [InlineData("302 Found", false)]
        [InlineData("404 Not Found", false)]
        public async Task CheckUrlAccessibilityFollowsTheRules(string answer, bool expected)
        {
            TcpListener listener = Listen();
            // The check starts before Serve is awaited, so its connection is already waiting to be
            // accepted.
            Task<bool> check = SteamNetClient.CheckUrlAccessibility("http://" + listener.LocalEndpoint + "/");
            Assert.StartsWith("HEAD / ", await Serve(listener, answer));
            Assert.Equal(expected, await check);
        }

        [Fact(Timeout = 20000)]
        public async Task CheckSteamCommunityNetworkAsksTheSite()
        {
            TcpListener proxy = Listen();
            // Sends default-proxy requests to the listener, and the HTTPS site makes the first
            // request a CONNECT tunnel.
            WebRequest.DefaultWebProxy = new WebProxy("http://" + proxy.LocalEndpoint, true);
            Task<bool> check = SteamNetClient.CheckSteamCommunityNetwork();
            Assert.StartsWith("CONNECT steamcommunity.com:443 ", await Serve(proxy, "502 Bad Gateway"));
            Assert.False(await check);
        }
    }
}
