// Replacement of the game's leaderboard server: answers the five requests of RemoteConnector over HTTP on 127.0.0.1, players kept in memory.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace Leaderboard {
	public class Server {
		class Player { public string name, password, country = "", platform = ""; public int score; }

		readonly List<Player> players = new List<Player>();
		readonly HttpListener listener = new HttpListener();

		// dotnet run --project stubs/Leaderboard -- PORT
		static void Main (string[] args) {
			new Server(int.Parse(args[0]));
			Console.WriteLine("leaderboard on http://127.0.0.1:" + args[0]);
			Thread.Sleep(Timeout.Infinite);
		}

		public Server (int port) {
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public void Stop () { listener.Close(); }

		// One request at a time, so the players need no lock.
		void Serve () {
			while (listener.IsListening) {
				HttpListenerContext c;
				try {
					c = listener.GetContext();
				} catch (Exception) {
					return;
				}
				string path = c.Request.Url.AbsolutePath, answer = Answer(path, c.Request.QueryString);
				Console.WriteLine(path + " -> " + answer);
				byte[] body = Encoding.UTF8.GetBytes(answer);
				c.Response.ContentType = "text/plain; charset=utf-8";
				c.Response.OutputStream.Write(body, 0, body.Length);
				c.Response.Close();
			}
		}

		string Answer (string path, NameValueCollection q) {
			if (path == "/zonix/user/create") {
				players.Add(new Player { name = "Player " + (players.Count + 1), password = q["user_pwd"] });
				return "[" + players.Count + "]";
			}
			Player me = players.Find(p => p.name == q["username"]);
			if (me == null)
				return "ERROR NO PLAYER " + q["username"];
			if (me.password != q["user_pwd"])
				return "ERROR WRONG PASSWORD";
			List<Player> ranked = players.OrderByDescending(p => p.score).ToList();
			switch (path) {
			case "/zonix/score/update":
				me.platform = q["score_platform"];
				me.score = int.Parse(q["total_score"]);
				return "OK";
			case "/zonix/user/info":
				return (ranked.IndexOf(me) + 1) + " " + players.Count + " " + Fields(me);
			case "/zonix/score/info":
				List<Player> top = ranked.Skip(int.Parse(q["skip"])).Take(int.Parse(q["take"])).ToList();
				return top.Count + string.Concat(top.Select(p => " " + (ranked.IndexOf(p) + 1) + " " + p.score + " " + Fields(p)));
			case "/zonix/user/update":
				if (players.Exists(p => p != me && p.name == q["new_username"]))
					return "ERROR NAME " + q["new_username"] + " IS TAKEN";
				me.name = q["new_username"];
				return "OK";
			}
			return "ERROR UNKNOWN REQUEST " + path;
		}

		// lenC country lenP platform lenN name
		static string Fields (Player p) {
			return string.Join(" ", new[] { p.country, p.platform, p.name }.Select(s => s.Length + " " + s));
		}
	}
}
