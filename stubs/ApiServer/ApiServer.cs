// Stand-in for the two web APIs the product calls (small working replacement): one loopback HTTP
// listener. Paths under "portal/" go to the borrower portal's side, paths under "platform/" to the
// loan platform's side. Requests are served one at a time on a background thread.
using System;
using System.Net;
using System.Threading;

namespace ApiStandIn
{
    public class ApiServer
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string basePath;
        private readonly PortalApi portal;
        private readonly PlatformApi platform;

        private ApiServer(string prefix, string dataFolder)
        {
            listener.Prefixes.Add(prefix);
            basePath = new Uri(prefix).AbsolutePath;
            portal = new PortalApi(dataFolder);
            platform = new PlatformApi(dataFolder, prefix.TrimEnd('/') + "/platform/");
        }

        /// <summary>Starts serving on the prefix (e.g. "http://127.0.0.1:5085/") from the data folder.</summary>
        public static ApiServer Start(string prefix, string dataFolder)
        {
            var server = new ApiServer(prefix, dataFolder);
            server.listener.Start();
            new Thread(server.Serve) { IsBackground = true, Name = "ApiStandIn" }.Start();
            return server;
        }

        public void Stop()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                Handle(context);
            }
        }

        private void Handle(HttpListenerContext context)
        {
            try
            {
                var call = new Call(context, basePath);
                try
                {
                    bool handled = call.Side == "portal" ? portal.Handle(call)
                        : call.Side == "platform" && platform.Handle(call);
                    if (!handled)
                        call.Fail(404, "Not Found", "No resource at " + call.Method + " " + call.Side + "/" + call.Path);
                }
                catch (Newtonsoft.Json.JsonException ex)
                {
                    call.Fail(400, "Bad Request", ex.Message);
                }
                catch (Exception ex)
                {
                    call.Fail(500, "Internal Server Error", ex.Message);
                }
            }
            catch (Exception)
            {
                // The client went away; nothing to answer.
            }
            finally
            {
                try { context.Response.Close(); } catch (Exception) { }
            }
        }
    }
}
