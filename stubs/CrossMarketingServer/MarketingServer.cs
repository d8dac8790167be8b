// A small stand-in replacement of the cross-marketing server, written for this project's runs and tests.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;

namespace CrossMarketingServer
{
    public class MarketingServer
    {
        private readonly JsonNode data;
        private readonly HashSet<string> images = new HashSet<string>();
        private readonly List<(int id, int toId)> clicks = new List<(int id, int toId)>();
        private readonly byte[] png = MakePng(4, 4);
        private HttpListener listener;

        public string Host { get; private set; }

        public MarketingServer(string dataDirectory = null)
        {
            dataDirectory ??= Path.GetDirectoryName(typeof(MarketingServer).Assembly.Location);
            data = JsonNode.Parse(File.ReadAllText(Path.Combine(dataDirectory, "data.json")));
            images.Add((string)data["headTitle"]);
            images.Add((string)data["subTitle"]);
            foreach (JsonNode g in data["games"].AsArray())
            {
                images.Add((string)g["image"]);
                images.Add((string)g["icon"]);
            }
        }

        public IReadOnlyList<(int id, int toId)> Clicks
        {
            get { lock (clicks) return clicks.ToArray(); }
        }

        public int Start(int port)
        {
            if (port == 0)
            {
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Host = "http://127.0.0.1:" + port;
            listener = new HttpListener();
            listener.Prefixes.Add(Host + "/");
            listener.Start();
            Task.Run(Loop);
            return port;
        }

        public void Stop()
        {
            listener?.Close();
            listener = null;
        }

        private async Task Loop()
        {
            HttpListener l = listener;
            while (true)
            {
                HttpListenerContext ctx;
                try { ctx = await l.GetContextAsync(); }
                catch (Exception) { return; }
                _ = Task.Run(() => Handle(ctx));
            }
        }

        private void Handle(HttpListenerContext ctx)
        {
            HttpListenerRequest req = ctx.Request;
            string path = req.Url.AbsolutePath;
            try
            {
                if (req.HttpMethod == "POST" && path == "/get_marketing_data")
                    Json(ctx, MarketingData(ReadForm(req)));
                else if (req.HttpMethod == "POST" && path == "/post_cross_click")
                    Json(ctx, Click(ReadForm(req)));
                else if (req.HttpMethod == "GET" && path.StartsWith("/images/") && path.EndsWith(".png")
                         && images.Contains(path.Substring(8, path.Length - 12)))
                    Send(ctx, 200, "image/png", png);
                else
                    Send(ctx, 404, "text/plain", Encoding.UTF8.GetBytes("not found"));
            }
            catch (Exception e)
            {
                Console.WriteLine("request failed: " + e.Message);
                ctx.Response.Abort();
            }
        }

        private JsonNode MarketingData(Dictionary<string, string> form)
        {
            if (!form.ContainsKey("id")) return new JsonObject { ["success"] = false };
            JsonArray list = new JsonArray();
            foreach (JsonNode g in data["games"].AsArray())
                list.Add(new JsonObject
                {
                    ["game_id"] = (int)g["game_id"],
                    ["store_url"] = (string)g["store_url"],
                    ["image_url"] = ImageUrl((string)g["image"]),
                    ["icon_url"] = ImageUrl((string)g["icon"]),
                });
            return new JsonObject
            {
                ["success"] = true,
                ["headTitle"] = ImageUrl((string)data["headTitle"]),
                ["subTitle"] = ImageUrl((string)data["subTitle"]),
                ["marketDataList"] = list,
            };
        }

        private JsonNode Click(Dictionary<string, string> form)
        {
            if (!form.TryGetValue("id", out string id) || !form.TryGetValue("to_id", out string toId)
                || !int.TryParse(id, out int from) || !int.TryParse(toId, out int to))
                return new JsonObject { ["success"] = false };
            lock (clicks) clicks.Add((from, to));
            Console.WriteLine("click from game " + from + " to game " + to);
            return new JsonObject { ["success"] = true };
        }

        private string ImageUrl(string name) => Host + "/images/" + name + ".png";

        private static Dictionary<string, string> ReadForm(HttpListenerRequest req)
        {
            Dictionary<string, string> form = new Dictionary<string, string>();
            string body = new StreamReader(req.InputStream, Encoding.UTF8).ReadToEnd();
            foreach (string pair in body.Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = pair.Split('=', 2);
                form[Decode(kv[0])] = kv.Length > 1 ? Decode(kv[1]) : "";
            }
            return form;
        }

        private static string Decode(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));

        private static void Json(HttpListenerContext ctx, JsonNode node) =>
            Send(ctx, 200, "application/json", Encoding.UTF8.GetBytes(node.ToJsonString()));

        private static void Send(HttpListenerContext ctx, int status, string type, byte[] body)
        {
            ctx.Response.StatusCode = status;
            ctx.Response.ContentType = type;
            ctx.Response.ContentLength64 = body.Length;
            ctx.Response.OutputStream.Write(body, 0, body.Length);
            ctx.Response.Close();
        }

        // A white RGB image: signature, IHDR, one zlib-compressed IDAT, IEND.
        private static byte[] MakePng(int width, int height)
        {
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
                for (int y = 0; y < height; y++)
                {
                    z.WriteByte(0);
                    for (int i = 0; i < width * 3; i++) z.WriteByte(255);
                }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            byte[] ihdr = new byte[13];
            BigEndian(ihdr, 0, (uint)width);
            BigEndian(ihdr, 4, (uint)height);
            ihdr[8] = 8; ihdr[9] = 2;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        private static void Chunk(Stream s, string type, byte[] body)
        {
            byte[] buf = new byte[12 + body.Length];
            BigEndian(buf, 0, (uint)body.Length);
            Encoding.ASCII.GetBytes(type, 0, 4, buf, 4);
            body.CopyTo(buf, 8);
            BigEndian(buf, 8 + body.Length, Crc32(buf, 4, 4 + body.Length));
            s.Write(buf);
        }

        private static uint Crc32(byte[] buf, int start, int count)
        {
            uint crc = 0xFFFFFFFF;
            for (int i = start; i < start + count; i++)
            {
                crc ^= buf[i];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
            }
            return ~crc;
        }

        private static void BigEndian(byte[] buf, int at, uint v)
        {
            buf[at] = (byte)(v >> 24); buf[at + 1] = (byte)(v >> 16); buf[at + 2] = (byte)(v >> 8); buf[at + 3] = (byte)v;
        }
    }
}
