// Stands in for the ingestion server that GalteLin's API (and RESTDataExport through it) talks to,
// on 127.0.0.1: on the first port the token request (POST /services/authorization/requestToken
// with {"username","password"}) is answered with "Authorization: Bearer <token>" for an account of
// the accounts file and 401 for any other; on the second the WebSocket /iplistener?token=<token>
// takes only tokens it gave. Each message there is a JSON array of actions (Create, Activate,
// Deactivate of a Site, Device, Quantity, Event or Alarm); each action gets one reply worked out
// from the resources it holds, then "Ingestion Complete". It keeps what it was sent while it runs
// and prints each action as "<action> <type> <site/device/name>: <reply> <resource as sent>".
// Start: mono IngestionServer.exe <token port> <WebSocket port> <accounts file>
//        (the accounts file: one "user password" a line)
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace IngestionServer
{
    public static class Program
    {
        static readonly Dictionary<string, string> s_accounts = new Dictionary<string, string>();
        static readonly HashSet<string> s_tokens = new HashSet<string>();
        // The resources held, by path (site, site/device, site/device/quantity, ...), and those deactivated.
        static readonly Dictionary<string, JObject> s_held = new Dictionary<string, JObject>();
        static readonly HashSet<string> s_inactive = new HashSet<string>();

        public static int Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.WriteLine("usage: IngestionServer <token port> <WebSocket port> <accounts file>");
                return 1;
            }
            foreach (string line in File.ReadAllLines(args[2]))
            {
                string[] account = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (account.Length == 2)
                    s_accounts[account[0]] = account[1];
            }
            var ws = new WebSocketServer(IPAddress.Loopback, int.Parse(args[1]));
            ws.Log.Output = (data, file) => Console.Error.WriteLine(data); // stdout keeps to what arrives
            ws.AddWebSocketService<Ingest>("/iplistener");
            ws.Start();
            var http = new HttpListener();
            http.Prefixes.Add("http://127.0.0.1:" + args[0] + "/");
            http.Start();
            Console.WriteLine("Ingestion server stand-in: tokens on http://127.0.0.1:{0}, data on ws://127.0.0.1:{1}/iplistener", args[0], args[1]);
            while (true)
            {
                HttpListenerContext c = http.GetContext();
                RequestToken(c.Request, c.Response);
                c.Response.Close();
            }
        }

        static void RequestToken(HttpListenerRequest request, HttpListenerResponse response)
        {
            if (request.HttpMethod != "POST" || request.Url.AbsolutePath != "/services/authorization/requestToken")
            {
                response.StatusCode = 404;
                return;
            }
            JObject credentials;
            using (var reader = new StreamReader(request.InputStream))
                credentials = JObject.Parse(reader.ReadToEnd());
            string user = (string)credentials["username"], password;
            lock (s_held)
            {
                if (user != null && s_accounts.TryGetValue(user, out password) && password == (string)credentials["password"])
                {
                    string token = Guid.NewGuid().ToString("N");
                    s_tokens.Add(token);
                    response.AddHeader("Authorization", "Bearer " + token);
                    Console.WriteLine("Token given to " + user);
                }
                else
                {
                    response.StatusCode = 401;
                    Console.WriteLine("Token refused to " + user);
                }
            }
        }

        class Ingest : WebSocketBehavior
        {
            protected override void OnOpen()
            {
                bool known;
                lock (s_held)
                    known = s_tokens.Contains(Context.QueryString["token"] ?? "");
                if (!known)
                {
                    Console.WriteLine("Connection refused: unknown token");
                    Context.WebSocket.Close(CloseStatusCode.PolicyViolation, "unknown token");
                }
            }

            protected override void OnMessage(MessageEventArgs e)
            {
                JArray actions;
                try
                {
                    actions = JsonConvert.DeserializeObject<JArray>(Encoding.UTF8.GetString(e.RawData),
                        new JsonSerializerSettings { DateParseHandling = DateParseHandling.None });
                }
                catch (JsonException ex)
                {
                    actions = new JArray();
                    Send(Encoding.UTF8.GetBytes(Reply("RequestError", ex.Message)));
                }
                foreach (JToken action in actions)
                    Send(Encoding.UTF8.GetBytes(Apply(action as JObject)));
                Send(Encoding.UTF8.GetBytes("Ingestion Complete"));
            }
        }

        static string Reply(string type, string details)
        {
            return new JObject { ["type"] = type, ["details"] = details }.ToString(Formatting.None);
        }

        // One action against what is held: a Create of a held resource, or of one whose site or device
        // is not held or inactive, is refused; Activate/Deactivate need the resource held.
        static string Apply(JObject action)
        {
            JObject resource = action == null ? null : action["resource"] as JObject;
            string type = action == null ? null : (string)action["type"];
            string path = resource == null ? null : PathOf(resource);
            if (path == null)
                return Reply("RequestError", "no resource of a known type");
            string parent = ParentOf(resource), reply, details;
            lock (s_held)
            {
                if (type == "Create")
                {
                    if (s_held.ContainsKey(path))
                        reply = "ResourceExistsError";
                    else if (parent != null && !s_held.ContainsKey(parent))
                        reply = "ResourceNotFoundError";
                    else if (parent != null && s_inactive.Contains(parent))
                        reply = "ResourceInactiveError";
                    else
                    {
                        s_held[path] = resource;
                        reply = "Success";
                    }
                    details = reply == "Success" || reply == "ResourceExistsError" ? path : parent;
                }
                else if (type == "Activate" || type == "Deactivate")
                {
                    details = path;
                    if (!s_held.ContainsKey(path))
                        reply = "ResourceNotFoundError";
                    else if (type == "Deactivate" && !s_inactive.Add(path))
                        reply = "ResourceInactiveError";
                    else
                    {
                        if (type == "Activate")
                            s_inactive.Remove(path);
                        reply = "Success";
                    }
                }
                else
                {
                    reply = "RequestError";
                    details = "unknown action " + type;
                }
            }
            Console.WriteLine("{0} {1} {2}: {3} {4}", type, resource["type"], path, reply, resource.ToString(Formatting.None));
            return Reply(reply, details);
        }

        static string PathOf(JObject r)
        {
            switch ((string)r["type"])
            {
                case "Site": return (string)r["name"];
                case "Device": return r["site"] + "/" + r["name"];
                case "Quantity": return r["site"] + "/" + r["device"] + "/" + r["name"];
                case "Event": return ParentOf(r) + "/" + r["eventType"] + " " + r["startTime"];
                case "Alarm": return ParentOf(r) + "/" + r["trigger"] + " " + r["startTime"];
            }
            return null;
        }

        // The site of a device, the device (or site) of a quantity, event or alarm; none for a site.
        static string ParentOf(JObject r)
        {
            if ((string)r["type"] == "Site")
                return null;
            if ((string)r["type"] == "Device" || r["device"] == null)
                return (string)r["site"];
            return r["site"] + "/" + r["device"];
        }
    }
}
