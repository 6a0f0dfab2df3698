// Stand-in for the game's rank server (not the server): an HttpListener on 127.0.0.1 answering the login
// (rpc 101) with the player's score and place among the players it has seen, keyed by deviceID.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;

namespace RankServer
{
    public sealed class RankServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly List<(string deviceID, int score)> players = new List<(string, int)>();

        /// <summary>Starts listening on 127.0.0.1 at the given port, or a free one for 0.</summary>
        public RankServer(int port = 0)
        {
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Url = $"http://127.0.0.1:{port}/ranks/";
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            listener.BeginGetContext(Answer, null);
        }

        public string Url { get; }

        private void Answer(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = listener.EndGetContext(result);
                listener.BeginGetContext(Answer, null);
            }
            catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException)
            {
                return;
            }
            using HttpListenerResponse response = context.Response;
            try
            {
                JsonNode data = JsonNode.Parse(new StreamReader(context.Request.InputStream).ReadToEnd())["data"];
                if ((int)data["rpc"] != 101)
                {
                    response.StatusCode = 400;
                    return;
                }
                string deviceID = (string)data["deviceID"];
                int score;
                int rankIndex;
                lock (players)
                {
                    if (!players.Any(p => p.deviceID == deviceID))
                    {
                        players.Add((deviceID, 0));
                    }
                    var ranked = players.OrderByDescending(p => p.score).ToList();
                    rankIndex = ranked.FindIndex(p => p.deviceID == deviceID) + 1;
                    score = ranked[rankIndex - 1].score;
                }
                var answer = new JsonObject
                {
                    ["data"] = new JsonObject
                    {
                        ["avatarID"] = (string)data["avatarID"],
                        ["deviceID"] = deviceID,
                        ["nickName"] = (string)data["nickName"],
                        ["score"] = score,
                        ["rankIndex"] = rankIndex
                    }
                };
                Console.WriteLine($"rank server: login {deviceID}, score {score}, rank {rankIndex}");
                byte[] body = System.Text.Encoding.UTF8.GetBytes(answer.ToJsonString());
                response.ContentType = "application/json";
                response.OutputStream.Write(body);
            }
            catch (Exception)
            {
                response.StatusCode = 400;
            }
        }

        public void Dispose() => listener.Close();
    }
}
