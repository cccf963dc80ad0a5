// Stand-in for the game's server: the HTTP API the client's request classes name, Thrift binary bodies in and out.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using TelsaFen.MeldaVel.Protocol;
using TelsaFen.MeldaVel.Protocol.Auth;
using TelsaFen.MeldaVel.Protocol.Creatures;
using TelsaFen.MeldaVel.Protocol.Meta;
using TelsaFen.MeldaVel.Protocol.Queue;
using Thrift.Protocol;
using Thrift.Transport;

namespace TelsaFen.GameServer
{
	public class Server
	{
		public const string DefaultPrefix = "http://127.0.0.1:9009/";
		public const int CompatibleVersion = 8;

		/// <summary>One request: the guest its token names (null where no token is needed), the path's {variables}, the query and the body.</summary>
		public class Call
		{
			public Guest Guest;
			public Dictionary<string, string> Vars = new Dictionary<string, string>(), Query = new Dictionary<string, string>();
			public byte[] Body;

			public long Long(string name) { return long.Parse(Value(name), CultureInfo.InvariantCulture); }
			public int Int(string name) { return int.Parse(Value(name), CultureInfo.InvariantCulture); }

			/// <summary>Numbers are read with a decimal point only; a comma is refused.</summary>
			public double Double(string name) { return double.Parse(Value(name), NumberStyles.Float, CultureInfo.InvariantCulture); }

			public T Read<T>() where T : TBase, new()
			{
				try { return Parse<T>(Body); }
				catch (Exception e) { throw new Refusal(400, "Unreadable " + typeof(T).Name + ": " + e.Message); }
			}

			private string Value(string name)
			{
				string v;
				if (Vars.TryGetValue(name, out v) || Query.TryGetValue(name, out v)) return v;
				throw new Refusal(400, "Missing " + name + ".");
			}
		}

		private class Route
		{
			public string Method;
			public string[] Segments;
			public bool Authorized;
			public Func<Call, TBase> Answer;
		}

		public readonly World World = new World();
		public readonly BattleServer Battle;
		public readonly Queue Queue;
		private readonly List<Route> routes = new List<Route>();
		private HttpListener listener;

		public Server()
		{
			// Start-up and Main
			Add("GET", "compatibility", false, c =>
			{
				if (c.Int("version") != CompatibleVersion) throw new Refusal(406, "Version " + CompatibleVersion + " is required.");
				return null;
			});
			Add("POST", "v1/auth", false, c => World.Auth(c.Read<AuthEntity>()));
			Add("PUT", "v1/purchase/starter/box/elections", true, c => World.StarterBox(c.Guest));
			Add("GET", "v1/player/self", true, c => World.Player(c.Guest));
			Add("GET", "v1/creatures/self", true, c => World.Creatures(c.Guest));
			Add("GET", "v1/meta/creatures/types", false, c => World.CreaturesTypes());
			Add("PUT", "v1/creature/{id}/energy/refresh", true, c => World.RefreshEnergy(c.Guest, c.Long("id")));
			// Creatures and Abilities
			Add("GET", "v1/abilities/self", true, c => World.Abilities(c.Guest));
			Add("POST", "v1/creature", true, c => World.CreateCreature(c.Guest, c.Read<CreatureEntity>()));
			Add("PUT", "v1/creature/{id}", true, c => World.UpdateCreature(c.Guest, c.Long("id"), c.Read<CreatureEntity>()));
			Add("DELETE", "v1/creature/{id}", true, c => World.DeleteCreature(c.Guest, c.Long("id")));
			Add("PUT", "v1/ability/{id}/upgrade", true, c => World.Upgrade(c.Guest, c.Long("id")));
			Add("GET", "v1/meta/leagues", false, c => new LeaguesListEntity { Leagues = Catalogue.Leagues() });
			Add("GET", "v1/meta/collection", false, c => new CollectionListEntity { Ranks = Catalogue.Collection() });
			// Map and shop
			Add("PUT", "v1/player/point/self", true, c => World.PutPoint(c.Guest, c.Double("lat"), c.Double("lng"), c.Query.ContainsKey("is_visible") && c.Query["is_visible"] == "true"));
			Add("GET", "v1/players/nearby", false, c => World.Nearby(c.Double("lat"), c.Double("lng"), c.Int("radius")));
			Add("GET", "v1/markers", false, c => World.Markers(c.Double("lat"), c.Double("lng"), c.Int("radius")));
			Add("PUT", "v1/marker/{id}/apply", true, c => World.ApplyMarker(c.Guest, c.Long("id")));
			Add("PUT", "v1/purchase/inner/box", true, c => World.BuyBox(c.Guest, c.Int("rId")));
			// Leaderboard
			Add("GET", "v1/players/top/elections", false, c => World.Elections());
			// Queue, battle and encounter
			Battle = new BattleServer(World);
			Queue = new Queue(World, Battle);
			Add("POST", "v1/battle/enqueue", true, c => Queue.Enqueue(c.Guest, c.Read<EnqueueEntity>()));
			Add("GET", "v1/battle/queue/query", true, c => Queue.Query(c.Guest));
			Add("PUT", "v1/battle/dequeue", true, c => Queue.Dequeue(c.Guest));
			Add("GET", "v1/encounter/{arenaId}", true, c => Battle.Encounter(c.Guest, c.Vars["arenaId"]));
		}

		private void Add(string method, string path, bool authorized, Func<Call, TBase> answer)
		{
			routes.Add(new Route { Method = method, Segments = path.Split('/'), Authorized = authorized, Answer = answer });
		}

		public void Start(string prefix = DefaultPrefix)
		{
			listener = new HttpListener();
			listener.Prefixes.Add(prefix);
			listener.Start();
			Battle.Start();
			var l = listener;
			new Thread(() =>
			{
				while (true)
				{
					HttpListenerContext context;
					try { context = l.GetContext(); }
					catch (Exception) { return; }
					ThreadPool.QueueUserWorkItem(_ => Handle(context));
				}
			}) { IsBackground = true, Name = "GameServer" }.Start();
		}

		public void Stop()
		{
			if (listener == null) return;
			listener.Close();
			listener = null;
			Battle.Stop();
		}

		private void Handle(HttpListenerContext context)
		{
			var response = context.Response;
			int code = 200;
			TBase answer;
			try
			{
				answer = Answer(context.Request);
			}
			catch (Refusal r)
			{
				code = r.Code;
				answer = new ErrorEntity { Message = r.Message };
			}
			catch (Exception e)
			{
				code = e is FormatException || e is OverflowException ? 400 : 500;
				answer = new ErrorEntity { Message = e.Message };
			}
			try
			{
				var bytes = answer == null ? new byte[0] : Bytes(answer);
				response.StatusCode = code;
				response.ContentType = "application/x-thrift";
				response.ContentLength64 = bytes.Length;
				response.OutputStream.Write(bytes, 0, bytes.Length);
				response.Close();
			}
			catch (Exception) { }
		}

		private TBase Answer(HttpListenerRequest request)
		{
			// The client writes root + "/" + "v1/...": the path arrives as /v1/...
			var raw = request.RawUrl ?? string.Empty;
			var q = raw.IndexOf('?');
			var segments = (q < 0 ? raw : raw.Substring(0, q)).Trim('/').Split('/').Where(s => s.Length > 0).ToArray();
			var call = new Call { Body = new byte[0] };
			if (q >= 0)
				foreach (var pair in raw.Substring(q + 1).Split('&').Where(p => p.Length > 0))
				{
					var eq = pair.IndexOf('=');
					call.Query[Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq))] = eq < 0 ? string.Empty : Uri.UnescapeDataString(pair.Substring(eq + 1));
				}

			var matching = routes.Where(r => Match(r.Segments, segments, null)).ToList();
			if (matching.Count == 0) throw new Refusal(404, "No route " + raw + ".");
			var route = matching.FirstOrDefault(r => r.Method == request.HttpMethod);
			if (route == null) throw new Refusal(405, request.HttpMethod + " is not served on " + raw + ".");
			Match(route.Segments, segments, call.Vars);

			if (request.HasEntityBody)
				using (var body = new MemoryStream())
				{
					request.InputStream.CopyTo(body);
					call.Body = body.ToArray();
				}

			lock (World)
			{
				if (route.Authorized)
				{
					var header = request.Headers["Authorization"];
					call.Guest = header != null && header.StartsWith("Bearer ") ? World.FindGuest(header.Substring(7)) : null;
					if (call.Guest == null) throw new Refusal(401, "Missing or unknown token.");
				}
				return route.Answer(call);
			}
		}

		private static bool Match(string[] pattern, string[] segments, Dictionary<string, string> vars)
		{
			if (pattern.Length != segments.Length) return false;
			for (var i = 0; i < pattern.Length; i++)
			{
				if (pattern[i].StartsWith("{")) { if (vars != null) vars[pattern[i].Trim('{', '}')] = Uri.UnescapeDataString(segments[i]); }
				else if (pattern[i] != segments[i]) return false;
			}
			return true;
		}

		public static T Parse<T>(byte[] bytes) where T : TBase, new()
		{
			var stream = new MemoryStream(bytes);
			var entity = new T();
			entity.Read(new TBinaryProtocol(new TStreamTransport(stream, stream)));
			return entity;
		}

		public static byte[] Bytes(TBase entity)
		{
			using (var stream = new MemoryStream())
			{
				entity.Write(new TBinaryProtocol(new TStreamTransport(stream, stream)));
				return stream.ToArray();
			}
		}
	}
}
