// The stand-in servers (the real platform, venue and card-reader servers are not here): one small HTTP listener on
// 127.0.0.1 that keeps its state in memory and computes each answer from the request. Requests may carry their fields
// as a query, a form or a JSON body; the access token as a Bearer header or an accessToken field. Failures answer
// {"error":{"message":...}}.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StandIn
{
    public sealed class ApiError : Exception
    {
        public ApiError(string message) : base(message) { }
    }

    /// <summary>One request: its path, its fields from the query, form or JSON body, and its access token.</summary>
    public sealed class Call
    {
        public string Method, Path, Token, Device;
        public JObject Args = new JObject();
        public Dictionary<string, string> PathArgs = new Dictionary<string, string>();
        public string Body;

        public string Str(string name) { return (string)Args[name] ?? (PathArgs.TryGetValue(name, out string v) ? v : null); }

        public string Required(string name)
        {
            string v = Str(name);
            if (string.IsNullOrEmpty(v)) throw new ApiError("Missing " + name);
            return v;
        }
    }

    public sealed partial class StandInServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        readonly List<KeyValuePair<Regex, Func<Call, object>>> routes = new List<KeyValuePair<Regex, Func<Call, object>>>();
        readonly object gate = new object();
        readonly string dataDir = DefaultDataDir, stateDir;

        /// <summary>The base URL, e.g. http://127.0.0.1:5123</summary>
        public string Url { get; private set; }

        public static string DefaultDataDir { get { return Path.Combine(AppContext.BaseDirectory, "data"); } }

        /// <summary>Starts listening on <paramref name="url"/> (a free port of 127.0.0.1 when null), its state kept in a
        /// file in <paramref name="stateDir"/> when given.</summary>
        public static StandInServer Start(string url = null, string stateDir = null)
        {
            var server = new StandInServer(stateDir);
            server.Listen(url);
            return server;
        }

        StandInServer(string stateDir)
        {
            this.stateDir = stateDir;
            Route("/health/check", c => new { result = true });
            RoutePlatform();
            RouteBlackjack();
            RouteFlo();
            RoutePapi();
            RouteRewards();
            RouteJackpot();
            RoutePremium();
            RouteEarn();
            RouteAccount();
            RouteNotifications();
            RouteAirport();
            LoadState(stateDir);
        }

        void Listen(string url)
        {
            if (url == null)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                url = "http://127.0.0.1:" + port;
            }
            Url = url.TrimEnd('/');
            listener.Prefixes.Add(Url + "/");
            listener.Start();
            Task.Run(Accept);
        }

        public void Dispose()
        {
            if (listener.IsListening) listener.Stop();
            listener.Close();
            lock (gate) SaveState();
        }

        /// <summary>Adds a handler for a path; {name} parts are path arguments.</summary>
        void Route(string pattern, Func<Call, object> handler)
        {
            string regex = "^" + Regex.Replace(Regex.Escape(pattern), @"\\\{(\w+)}", "(?<$1>[^/]+)") + "/?$";
            routes.Add(new KeyValuePair<Regex, Func<Call, object>>(new Regex(regex), handler));
        }

        /// <summary>A data file: the state folder's own copy when it has one (a run's settings), else the shipped one.</summary>
        public JToken Data(string file)
        {
            string own = stateDir == null ? null : Path.Combine(stateDir, file);
            return JToken.Parse(File.ReadAllText(own != null && File.Exists(own) ? own : Path.Combine(dataDir, file)));
        }

        async Task Accept()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = await listener.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Serve(context));
            }
        }

        void Serve(HttpListenerContext context)
        {
            HttpListenerRequest request = context.Request;
            if (request.IsWebSocketRequest && request.Url.AbsolutePath == CardReaderPath)
            {
                _ = CardReader(context);
                return;
            }
            int status = 200;
            string text;
            byte[] image = null;
            try
            {
                Call call = Parse(request);
                var route = routes.Select(r => new { r.Value, Match = r.Key.Match(call.Path) }).FirstOrDefault(r => r.Match.Success);
                if (route == null)
                {
                    status = 404;
                    throw new ApiError("Not found: " + call.Path);
                }
                foreach (Group g in route.Match.Groups)
                    if (!int.TryParse(g.Name, out _)) call.PathArgs[g.Name] = Uri.UnescapeDataString(g.Value);
                object result;
                lock (gate)
                {
                    if (failOnce.Remove(call.Path)) throw new ApiError("The server could not answer, try again.");
                    result = route.Value(call);
                    SaveState();
                }
                image = result as byte[];
                text = image != null ? "" : result as string ?? JsonConvert.SerializeObject(result);
            }
            catch (ApiError e)
            {
                text = JsonConvert.SerializeObject(new { error = new { message = e.Message } });
            }
            catch (Exception e)
            {
                status = 500;
                text = JsonConvert.SerializeObject(new { error = new { message = e.Message } });
            }
            byte[] bytes = image ?? Encoding.UTF8.GetBytes(text);
            context.Response.StatusCode = status;
            context.Response.ContentType = image != null ? "image/png" : text.StartsWith("<!") ? "text/html" : text.StartsWith("<") ? "text/xml" : "application/json";
            try
            {
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
            catch (Exception) { }
        }

        static Call Parse(HttpListenerRequest request)
        {
            var call = new Call { Method = request.HttpMethod, Path = request.Url.AbsolutePath, Device = request.Headers["X_REST_UID"] };
            foreach (string key in request.QueryString.AllKeys.Where(k => k != null)) call.Args[key] = request.QueryString[key];
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8)) call.Body = reader.ReadToEnd();
            string type = request.ContentType ?? "";
            if (call.Body.TrimStart().StartsWith("{"))
            {
                foreach (var p in JObject.Parse(call.Body)) call.Args[p.Key] = p.Value;
            }
            else if (call.Body.Length > 0 && (type.Contains("form") || call.Body.Contains("=")))
            {
                foreach (string pair in call.Body.Split('&'))
                {
                    string[] kv = pair.Split(new[] { '=' }, 2);
                    call.Args[WebUtility.UrlDecode(kv[0])] = kv.Length > 1 ? WebUtility.UrlDecode(kv[1]) : "";
                }
            }
            string auth = request.Headers["Authorization"];
            call.Token = auth != null && auth.StartsWith("Bearer ") ? auth.Substring(7)
                : request.Headers["accessToken"] ?? request.Headers["X-Access-Token"] ?? (string)call.Args["accessToken"];
            return call;
        }
    }
}
