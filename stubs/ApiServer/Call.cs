// Stand-in for the two web APIs (shared part): one request with its path, headers and body, the
// path matching, the replies, and the reading and writing of the data files.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ApiStandIn
{
    internal class Call
    {
        private readonly HttpListenerContext context;
        private string[] args = new string[0];

        public Call(HttpListenerContext context, string basePath)
        {
            this.context = context;
            string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath);
            if (path.StartsWith(basePath, StringComparison.OrdinalIgnoreCase))
                path = path.Substring(basePath.Length);
            string[] parts = path.Trim('/').Split(new[] { '/' }, 2);
            Side = parts[0].ToLowerInvariant();
            Path = parts.Length > 1 ? parts[1] : string.Empty;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                Body = reader.ReadToEnd();
        }

        public string Side { get; }
        public string Path { get; }
        public string Body { get; }
        public string Method => context.Request.HttpMethod;
        public JToken Json => string.IsNullOrWhiteSpace(Body) ? null : JToken.Parse(Body);

        public string Header(string name) => context.Request.Headers[name];
        public string Query(string name) => context.Request.QueryString[name];
        public string Arg(int index) => args[index];

        /// <summary>A field of a form-encoded body.</summary>
        public string Form(string name)
        {
            foreach (string pair in Body.Split('&'))
            {
                string[] parts = pair.Split(new[] { '=' }, 2);
                if (parts.Length == 2 && Unescape(parts[0]) == name)
                    return Unescape(parts[1]);
            }
            return null;
        }

        /// <summary>True when method and path fit the pattern; each "*" segment becomes an Arg.</summary>
        public bool Is(string method, string pattern)
        {
            string[] want = pattern.Split('/');
            string[] have = Path.Split('/');
            if (method != Method || want.Length != have.Length)
                return false;
            var found = new List<string>();
            for (int i = 0; i < want.Length; i++)
            {
                if (want[i] == "*")
                    found.Add(have[i]);
                else if (!string.Equals(want[i], have[i], StringComparison.OrdinalIgnoreCase))
                    return false;
            }
            args = found.ToArray();
            return true;
        }

        public bool Reply(int status, object body)
        {
            string json = body is JToken token ? token.ToString(Formatting.None) : JsonConvert.SerializeObject(body);
            return Reply(status, "application/json; charset=utf-8", Encoding.UTF8.GetBytes(json));
        }

        public bool Reply(int status, string contentType, byte[] content)
        {
            context.Response.StatusCode = status;
            // No connection outlives its request, so stopping the listener leaves none behind.
            context.Response.KeepAlive = false;
            if (content != null)
            {
                context.Response.ContentType = contentType;
                context.Response.ContentLength64 = content.Length;
                context.Response.OutputStream.Write(content, 0, content.Length);
            }
            return true;
        }

        /// <summary>An error reply: {code, summary, details}.</summary>
        public bool Fail(int status, string summary, string details)
        {
            return Reply(status, new { code = status.ToString(), summary, details });
        }

        private static string Unescape(string text) => Uri.UnescapeDataString(text.Replace('+', ' '));
    }

    internal static class DataFiles
    {
        /// <summary>Reads a JSON file, retrying briefly while another process rewrites it.</summary>
        public static JObject Read(string path)
        {
            for (int attempt = 1; ; attempt++)
            {
                try
                {
                    return JObject.Parse(File.ReadAllText(path));
                }
                catch (Exception) when (attempt < 5 && File.Exists(path))
                {
                    Thread.Sleep(50);
                }
            }
        }

        public static void Write(string path, JToken data)
        {
            File.WriteAllText(path, data.ToString(Formatting.Indented));
        }

        /// <summary>A GUID without braces, in lower case, so "{A-1}" and "a-1" compare equal.</summary>
        public static string PlainGuid(string guid) => (guid ?? string.Empty).Trim().Trim('{', '}').ToLowerInvariant();

        /// <summary>The loan file under loans/ whose Guid matches, read afresh; null when none.</summary>
        public static JObject FindLoan(string dataFolder, string guid, out string path)
        {
            path = null;
            string folder = System.IO.Path.Combine(dataFolder, "loans");
            if (PlainGuid(guid).Length == 0 || !Directory.Exists(folder))
                return null;
            foreach (string file in Directory.GetFiles(folder, "*.json").OrderBy(f => f))
            {
                JObject loan = Read(file);
                if (PlainGuid((string)loan["Guid"]) == PlainGuid(guid))
                {
                    path = file;
                    return loan;
                }
            }
            return null;
        }
    }
}
