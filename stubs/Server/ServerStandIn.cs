// Stands in for the maker's web servers (gameUnifySwitch, getJumpInfo and its icons, getRecomItem): a loopback HTTP proxy.
// It takes absolute-form http requests and CONNECT host:443 (then TLS with server.pem, whose CA is certs/<hash>.0).
// Replies to GET (<common> is the platform's web query string: userId, gameId, channel ...):
//   https://wegame.<domain>/game/mobile/stat/gameUnifySwitch?<common>
//     -> {"ret":1,"data":{"AllUserMatch":"","AdvSwitch":"0",...}}   (data = the object in SwitchFile, values are strings)
//   https://gws.<domain>/wx/getJumpInfo?<common>&position=1|3|&interfaceVer=1
//     -> {"ret":1,"data2":{"<pos>":{"icon":"https://gws.<domain>/icon/<gameId>.png","iconType":1,"gameId":1000+pos,
//         "mAppType":4 (odd pos, H5) | 3 (even pos, app),"downloadUrl":"https://gws.<domain>/h5/<gameId>","newVersion":1,
//         "extend":{"gameEngine":6,"gameSrcPath","orientation":"portrait","h5Type":3} | {"packageName","activity","scheme"}}, ...}}
//   https://gws.<domain>/icon/<gameId>.png -> a 1x1 PNG (its colour follows gameId)
//   http://www.recommend-service.example/pay/common/getRecomItem?paySceneId=P&<common>&extra=P
//     -> {"ret":1,"item":{"itemId":958|959|988 (by userId % 3),"paySceneId":"P"}}
//   anything else -> 404
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace Server
{
	public static class ServerStandIn
	{
		public static string SwitchFile = Path.Combine(AppContext.BaseDirectory, "Server", "switches.json");
		public static List<string> Requests = new List<string>(); // absolute URLs asked for, in order (lock it to read)
		static TcpListener listener;
		static X509Certificate2 cert;

		// Starts once; returns the port and points WebRequest and HttpClient at it as their proxy.
		public static int Start()
		{
			lock (Requests)
			{
				if (listener == null)
				{
					cert = X509Certificate2.CreateFromPemFile(Path.Combine(AppContext.BaseDirectory, "Server", "server.pem"));
					listener = new TcpListener(IPAddress.Loopback, 0);
					listener.Start();
					var proxy = new WebProxy("http://127.0.0.1:" + Port) { BypassProxyOnLocal = true };
					WebRequest.DefaultWebProxy = proxy;
					System.Net.Http.HttpClient.DefaultProxy = proxy;
					new Thread(() => { while (true) { TcpClient c = listener.AcceptTcpClient(); ThreadPool.QueueUserWorkItem(_ => Serve(c)); } }) { IsBackground = true }.Start();
				}
				return Port;
			}
		}

		public static int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

		static void Serve(TcpClient c)
		{
			using (c)
			{
				try
				{
					Stream s = c.GetStream();
					string[] line = ReadHead(s).Split(' ');
					string url = line[1];
					if (line[0] == "CONNECT")
					{
						Write(s, "HTTP/1.1 200 Connection established\r\n\r\n");
						var ssl = new SslStream(s);
						ssl.AuthenticateAsServer(cert);
						s = ssl;
						url = "https://" + line[1].Split(':')[0] + ReadHead(s).Split(' ')[1];
					}
					lock (Requests) Requests.Add(url);
					Answer(s, new Uri(url));
					s.Flush();
				}
				catch (Exception e)
				{
					Console.WriteLine("[server] " + e.Message);
				}
			}
		}

		static void Answer(Stream s, Uri u)
		{
			var q = new Dictionary<string, string>();
			foreach (string kv in u.Query.TrimStart('?').Split('&'))
			{
				int i = kv.IndexOf('=');
				if (i > 0) q[kv.Substring(0, i)] = Uri.UnescapeDataString(kv.Substring(i + 1));
			}
			string site = "https://" + u.Host;
			switch (u.AbsolutePath)
			{
			case "/game/mobile/stat/gameUnifySwitch":
				Json(s, new JsonObject { ["ret"] = 1, ["data"] = JsonNode.Parse(File.ReadAllText(SwitchFile)) });
				break;
			case "/wx/getJumpInfo":
				var data2 = new JsonObject();
				foreach (string p in q["position"].Split('|', StringSplitOptions.RemoveEmptyEntries))
				{
					int id = 1000 + int.Parse(p);
					bool h5 = id % 2 == 1;
					data2[p] = new JsonObject {
						["icon"] = site + "/icon/" + id + ".png", ["iconType"] = 1, ["gameId"] = id, ["mAppType"] = h5 ? 4 : 3,
						["downloadUrl"] = site + "/h5/" + id, ["newVersion"] = 1,
						["extend"] = h5 ? new JsonObject { ["gameEngine"] = 6, ["gameSrcPath"] = "game" + id, ["orientation"] = "portrait", ["h5Type"] = 3 }
							: new JsonObject { ["packageName"] = "com.example.game" + id, ["activity"] = "com.example.game" + id + ".MainActivity", ["scheme"] = "game" + id + "://" } };
				}
				Json(s, new JsonObject { ["ret"] = 1, ["data2"] = data2 });
				break;
			case "/pay/common/getRecomItem":
				int user;
				int.TryParse(q.GetValueOrDefault("userId"), out user);
				Json(s, new JsonObject { ["ret"] = 1, ["item"] = new JsonObject { ["itemId"] = new[] { 958, 959, 988 }[Math.Abs(user % 3)], ["paySceneId"] = q.GetValueOrDefault("paySceneId") } });
				break;
			default:
				if (u.AbsolutePath.StartsWith("/icon/"))
					Reply(s, "200 OK", "image/png", Png(int.Parse(Path.GetFileNameWithoutExtension(u.AbsolutePath))));
				else
					Reply(s, "404 Not Found", "text/plain", Encoding.UTF8.GetBytes("no such page"));
				break;
			}
		}

		static void Json(Stream s, JsonObject o)
		{
			Reply(s, "200 OK", "application/json", Encoding.UTF8.GetBytes(o.ToJsonString()));
		}

		static void Reply(Stream s, string status, string type, byte[] body)
		{
			Write(s, "HTTP/1.1 " + status + "\r\nContent-Type: " + type + "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
			s.Write(body);
		}

		static void Write(Stream s, string text)
		{
			s.Write(Encoding.ASCII.GetBytes(text));
		}

		// Reads a request head; returns its first line.
		static string ReadHead(Stream s)
		{
			var head = new StringBuilder();
			while (head.Length < 4 || head.ToString(head.Length - 4, 4) != "\r\n\r\n")
			{
				int b = s.ReadByte();
				if (b < 0) throw new IOException("connection closed");
				head.Append((char)b);
			}
			return head.ToString(0, head.ToString().IndexOf('\r'));
		}

		// A 1x1 8-bit RGB PNG.
		static byte[] Png(int seed)
		{
			var png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(png, "IHDR", new byte[] { 0, 0, 0, 1, 0, 0, 0, 1, 8, 2, 0, 0, 0 });
			var pixels = new MemoryStream();
			using (var z = new ZLibStream(pixels, CompressionLevel.Optimal, true))
				z.Write(new byte[] { 0, (byte)(seed * 40), (byte)(seed * 90), (byte)(seed * 150) }); // filter 0, then R G B
			Chunk(png, "IDAT", pixels.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(Stream o, string type, byte[] data)
		{
			byte[] body = Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
			uint crc = 0xFFFFFFFF;
			foreach (byte b in body)
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (0 - (crc & 1)));
			}
			o.Write(BigEndian((uint)data.Length));
			o.Write(body);
			o.Write(BigEndian(~crc));
		}

		static byte[] BigEndian(uint v)
		{
			return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
		}
	}
}
