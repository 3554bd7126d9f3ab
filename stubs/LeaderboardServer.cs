// Stands in for the leaderboard web service GameGUI posts to: a local in-memory HTTP server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Threading;
using System.Web;

namespace Leaderboard
{
	public class LeaderboardServer : IDisposable
	{
		readonly HttpListener listener = new HttpListener();
		readonly Thread thread;
		readonly object sync = new object();
		// Recorded scores per player, in the order players were added.
		readonly Dictionary<string, List<int>> players = new Dictionary<string, List<int>>();
		readonly List<KeyValuePair<string, int>> scores = new List<KeyValuePair<string, int>>();

		public string Url { get; }

		public LeaderboardServer()
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();

			Url = "http://127.0.0.1:" + port;
			listener.Prefixes.Add(Url + "/");
			listener.Start();
			thread = new Thread(Serve) { IsBackground = true };
			thread.Start();
		}

		public void Dispose()
		{
			if (!listener.IsListening)
				return;
			listener.Stop();
			listener.Close();
			thread.Join();
		}

		void Serve()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception)
				{
					return; // stopped
				}
				ThreadPool.QueueUserWorkItem(_ => Handle(context));
			}
		}

		void Handle(HttpListenerContext context)
		{
			try
			{
				string body;
				using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
					body = reader.ReadToEnd();
				var form = HttpUtility.ParseQueryString(body);
				string method = context.Request.Url.AbsolutePath.TrimEnd('/');
				method = method.Substring(method.LastIndexOf('/') + 1);

				int status = 200;
				string reply;
				lock (sync)
				{
					switch (method)
					{
						case "createPlayer":
							reply = CreatePlayer(form["username"] ?? "");
							break;
						case "createScore":
							reply = CreateScore(form["username"] ?? "", form["score"]);
							break;
						case "getPlayer":
							reply = GetPlayer(form["username"] ?? "");
							break;
						case "getBestScores":
							reply = GetBestScores(form["limit"]);
							break;
						default:
							status = 404;
							reply = "<error>Unknown method</error>";
							break;
					}
				}

				byte[] bytes = Encoding.UTF8.GetBytes(reply);
				context.Response.StatusCode = status;
				context.Response.ContentType = "text/xml; charset=utf-8";
				context.Response.ContentLength64 = bytes.Length;
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
			catch (Exception)
			{
				try { context.Response.Abort(); } catch (Exception) { }
			}
		}

		string CreatePlayer(string username)
		{
			if (players.ContainsKey(username))
				return "<error>A player with that username already exists</error>";
			players[username] = new List<int>();
			return "<success>The player has been created</success>";
		}

		string CreateScore(string username, string score)
		{
			if (!int.TryParse(score, out int value))
				return "<error>Invalid score</error>";
			if (!players.ContainsKey(username))
				players[username] = new List<int>();
			players[username].Add(value);
			scores.Add(new KeyValuePair<string, int>(username, value));
			return "<success>The score has been created</success>";
		}

		string GetPlayer(string username)
		{
			if (!players.TryGetValue(username, out List<int> list))
				return "<error>Player not found</error>";
			int best = list.Count > 0 ? list.Max() : 0;
			return "<player username=\"" + SecurityElement.Escape(username) + "\" score=\"" + best + "\"/>";
		}

		string GetBestScores(string limit)
		{
			IEnumerable<KeyValuePair<string, int>> best = scores.OrderByDescending(s => s.Value);
			if (int.TryParse(limit, out int count))
				best = best.Take(count);
			StringBuilder xml = new StringBuilder("<scores>");
			foreach (var s in best)
				xml.Append("<player username=\"").Append(SecurityElement.Escape(s.Key)).Append("\"><score score=\"").Append(s.Value).Append("\"/></player>");
			return xml.Append("</scores>").ToString();
		}
	}
}
