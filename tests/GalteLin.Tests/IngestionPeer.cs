using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;
using WebSocketSharp;
using WebSocketSharp.Server;

namespace GalteLin.Tests
{
    /// <summary>
    /// The ingestion server's place, on 127.0.0.1 only: an HttpListener answering the token request
    /// and a WebSocket service answering each action with Reply, then "Ingestion Complete".
    /// </summary>
    public sealed class IngestionPeer : IDisposable
    {
        public readonly string AuthUrl;
        public readonly string WsUrl;
        public int AuthStatus = 200;
        public string AuthHeader = "Bearer tok-123";
        public string AuthPath, AuthBody, TokenSeen;
        public readonly List<JObject> Actions = new List<JObject>();
        public Func<JObject, string> Reply = a => "{\"type\":\"Success\",\"details\":\"done\"}";

        private readonly HttpListener _http = new HttpListener();
        private readonly WebSocketServer _ws;
        private readonly Thread _httpThread;

        public IngestionPeer()
        {
            AuthUrl = "http://127.0.0.1:" + FreePort() + "/";
            _http.Prefixes.Add(AuthUrl);
            _http.Start();
            _httpThread = new Thread(ServeHttp) { IsBackground = true };
            _httpThread.Start();

            int wsPort = FreePort();
            WsUrl = "ws://127.0.0.1:" + wsPort;
            _ws = new WebSocketServer(IPAddress.Loopback, wsPort);
            _ws.AddWebSocketService<Ingest>("/ingest", b => b.Peer = this);
            _ws.Start();
        }

        private static int FreePort()
        {
            var l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        private void ServeHttp()
        {
            try
            {
                while (true)
                {
                    HttpListenerContext c = _http.GetContext();
                    AuthPath = c.Request.Url.AbsolutePath;
                    using (var r = new System.IO.StreamReader(c.Request.InputStream)) AuthBody = r.ReadToEnd();
                    c.Response.StatusCode = AuthStatus;
                    if (AuthHeader != null) c.Response.AddHeader("Authorization", AuthHeader);
                    c.Response.Close();
                }
            }
            catch (Exception) { } // listener stopped
        }

        private class Ingest : WebSocketBehavior
        {
            public IngestionPeer Peer;

            protected override void OnOpen()
            {
                Peer.TokenSeen = Context.QueryString["token"];
            }

            protected override void OnMessage(MessageEventArgs e)
            {
                foreach (JObject action in JArray.Parse(Encoding.UTF8.GetString(e.RawData)))
                {
                    lock (Peer.Actions) Peer.Actions.Add(action);
                    Send(Encoding.UTF8.GetBytes(Peer.Reply(action)));
                }
                Send(Encoding.UTF8.GetBytes("Ingestion Complete"));
            }
        }

        public void Dispose()
        {
            _ws.Stop();
            _http.Stop();
            _http.Close();
        }
    }
}
