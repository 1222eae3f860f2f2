/*
 * Checks that the plugin's HTTP service treats a 200 reply whose body carries an error as a
 * failure. A one-shot HttpListener on a free loopback port answers the single request. The
 * plugin's static configuration is pointed at it before GetAsync runs.
 */
extern alias plugin;
using System;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Xunit;
using PluginAppData = plugin::LoanHeaderPlugin.Common.AppData;

namespace Tests
{
    public class HttpServiceTests
    {
        [Fact]
        public async Task PluginHttpServiceReportsOkReplyHoldingErrorAsFailure()
        {
            const string body = "{\"message\":\"an error occurred in the portal\"}";
            using (var listener = new HttpListener())
            {
                string prefix = "http://127.0.0.1:" + FreePort() + "/";
                listener.Prefixes.Add(prefix);
                listener.Start();
                // Serves exactly one request; a second request would get no reply.
                Task serve = listener.GetContextAsync().ContinueWith(t =>
                {
                    byte[] bytes = Encoding.UTF8.GetBytes(body);
                    t.Result.Response.StatusCode = 200;
                    t.Result.Response.OutputStream.Write(bytes, 0, bytes.Length);
                    t.Result.Response.Close();
                });
                // Replaces the process-wide static configuration, which any later reader in the
                // same process then sees.
                PluginAppData.CdoConfig = new plugin::Config.CDOConfig
                {
                    FloifyServiceConfig = new plugin::Config.FloifyServiceConfig { FloifyAPIServer = prefix, Authorization = "a", XAPIKEY = "k" }
                };

                var response = await new plugin::Services.HttpService().GetAsync<object>("flows");
                // Awaiting the server task lets an exception in the reply handler fail the test.
                await serve;

                Assert.False(response.Success);
                // The error's code is the HTTP status, and its message is the raw reply body.
                Assert.Equal(200, response.Error.Error.Code);
                Assert.Equal(body, response.Error.Error.Message);
            }
        }

        /// <summary>
        /// Port 0 lets the OS pick a free port. It is released again at once, so another process
        /// could take it before the HttpListener starts.
        /// </summary>
        internal static int FreePort()
        {
            var socket = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            socket.Start();
            int port = ((IPEndPoint)socket.LocalEndpoint).Port;
            socket.Stop();
            return port;
        }
    }
}
