// Stand-in for the game's battle server: on 127.0.0.1:9966 (Urls.BattlePort) it runs each fight the queue opens, over BattleMessageEntity messages behind a four-byte big-endian length.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using TelsaFen.MeldaVel.Protocol.Battle;
using TelsaFen.MeldaVel.Protocol.Encounters;
using TelsaFen.MeldaVel.Protocol.Queue;
using Thrift.Protocol;
using Thrift.Transport;

namespace TelsaFen.GameServer
{
	public class BattleServer
	{
		public const int Port = 9966;
		public const string AiTag = "#ai-tag";
		/// <summary>Seconds of a fight: its length, the mana boost before its end, the AI's pause between casts, the countdown.</summary>
		public const int SessionSeconds = 180, BoostSeconds = 60, AiSeconds = 2, CountdownSeconds = 4;
		public const int WinPoints = 30, Rps = 1;
		/// <summary>The protocol names only VICTORY.</summary>
		public const BattleResultType Defeat = (BattleResultType)2;

		public class Fighter
		{
			public string Tag;
			public Guest Guest;
			public QueuePlayerEntity Player;
			public Stream Stream;
			/// <summary>The values the fight starts from (the bars' full) and the values now.</summary>
			public CharacterEntity Root, Now;
			public List<SkillEntity> Skills, Combos;
			/// <summary>The cast under way; a new one, an interrupt or the end replaces it.</summary>
			public object Casting;
		}

		public class Arena
		{
			public string Id;
			public Fighter[] Fighters;
			public Fighter Winner;
			public bool Started, Fighting;
			public double Time, Boost = 1;
			public readonly List<KeyValuePair<double, Action>> Due = new List<KeyValuePair<double, Action>>();
		}

		/// <summary>Seconds of fight that pass in a second (tests quicken fights).</summary>
		public double Pace = 1;

		private readonly World world;
		private readonly Dictionary<string, Arena> arenas = new Dictionary<string, Arena>();
		private TcpListener listener;
		private int nextArena = 1;

		public BattleServer(World world)
		{
			this.world = world;
		}

		/// <summary>A fight between two players; a null guest is the AI. Called under the world's lock.</summary>
		public Arena Open(Guest g, QueuePlayerEntity player, Guest villain, QueuePlayerEntity villainPlayer)
		{
			var a = new Arena { Id = "arena" + nextArena++, Fighters = new[] { NewFighter(g, player), NewFighter(villain, villainPlayer) } };
			arenas[a.Id] = a;
			return a;
		}

		public EncounterEntity Encounter(Guest g, string arenaId)
		{
			Arena a;
			var f = arenas.TryGetValue(arenaId, out a) && a.Winner != null ? a.Fighters.FirstOrDefault(x => x.Guest == g) : null;
			if (f == null) throw new Refusal(404, "No finished battle " + arenaId + " of yours.");
			return new EncounterEntity { Result = new EncounterResultEntity { ResultType = a.Winner == f ? BattleResultType.VICTORY : Defeat } };
		}

		public void Start()
		{
			listener = new TcpListener(IPAddress.Loopback, Port);
			listener.Start();
			var l = listener;
			new Thread(() =>
			{
				while (true)
				{
					TcpClient client;
					try { client = l.AcceptTcpClient(); }
					catch (Exception) { return; }
					new Thread(() => Serve(client)) { IsBackground = true }.Start();
				}
			}) { IsBackground = true, Name = "BattleServer" }.Start();
			new Thread(() =>
			{
				for (var last = DateTime.UtcNow; listener == l; Thread.Sleep(20))
				{
					var now = DateTime.UtcNow;
					lock (world)
						foreach (var a in arenas.Values.Where(x => x.Started && x.Winner == null).ToList())
							Run(a, (now - last).TotalSeconds * Pace);
					last = now;
				}
			}) { IsBackground = true }.Start();
		}

		public void Stop()
		{
			if (listener == null) return;
			listener.Stop();
			listener = null;
		}

		private static Fighter NewFighter(Guest g, QueuePlayerEntity p)
		{
			// The creature's stats as the client reckons them (root plus one rank's diff); the fight starts with no resource.
			var spec = p.Creature.Spec;
			Func<int, CharacterEntity> values = resource => new CharacterEntity
			{
				Id = p.Creature.TypeId,
				Health = spec.Root.Health + spec.Diff.Health,
				Resource = resource,
				Attack = spec.Root.Attack + spec.Diff.Attack,
				Defence = spec.Root.Defence + spec.Diff.Defence,
				Speed = spec.Root.Speed + spec.Diff.Speed,
				Rps = Rps,
			};
			return new Fighter
			{
				Tag = g == null ? AiTag : "#" + g.PlayerId,
				Guest = g,
				Player = p,
				Root = values(spec.Root.Resource + spec.Diff.Resource),
				Now = values(0),
				Skills = p.Abilities.Abilities.Select(x => x.Spec.Current).ToList(),
				Combos = p.Abilities.ComboSpecs.SpecValues.Select(x => x.Current).ToList(),
			};
		}

		/// <summary>The first message must join a fighter of an open arena; then its casts, combos and leave until the connection ends.</summary>
		private void Serve(TcpClient client)
		{
			using (client)
			{
				var stream = client.GetStream();
				var join = Receive(stream);
				Arena a = null;
				Fighter f;
				lock (world)
				{
					f = join == null || join.Type != BattleMessageType.JOIN || join.ArenaId == null || !arenas.TryGetValue(join.ArenaId, out a) ? null
						: a.Fighters.FirstOrDefault(x => x.Guest != null && x.Tag == join.BattleTag && x.Guest.BattleKey == join.Key);
					if (f == null) return;
					f.Stream = stream;
					Send(f, new BattleMessageEntity { Type = BattleMessageType.FULL, Snapshot = Snapshot(a, x => x.Root) });
					if (!a.Started && a.Fighters.All(x => x.Guest == null || x.Stream != null)) Begin(a);
				}
				for (var m = Receive(stream); m != null && m.Type != BattleMessageType.LEAVE; m = Receive(stream))
					lock (world)
					{
						if (m.Type == BattleMessageType.CAST)
							Cast(a, f, f.Skills.FirstOrDefault(s => s.Id == m.SkillId), 0);
						else if (m.Type == BattleMessageType.COMBO && m.Count >= 2 && m.Count <= f.Combos.Count)
							Cast(a, f, f.Combos[m.Count - 1], m.Count);
					}
				lock (world)
				{
					f.Stream = null;
					Finish(a, Other(a, f));
				}
			}
		}

		/// <summary>Countdown, then the fight: the state it starts from, resource by Rps each second, the AI, the boost and the time-out.</summary>
		private void Begin(Arena a)
		{
			a.Started = true;
			for (var i = 0; i < CountdownSeconds; i++)
			{
				var n = i;
				At(a, i, () => All(a, new BattleMessageEntity { Type = BattleMessageType.COUNTDOWN, Count = n }));
			}
			At(a, CountdownSeconds, () =>
			{
				a.Fighting = true;
				All(a, new BattleMessageEntity { Type = BattleMessageType.FULL, Snapshot = Snapshot(a, x => x.Now) });
				All(a, new BattleMessageEntity { Type = BattleMessageType.START, Count = SessionSeconds });
				Every(a, 1, () =>
				{
					foreach (var f in a.Fighters)
						Change(a, f, "resource", (int)(f.Now.Rps * a.Boost));
				});
				var ai = a.Fighters.FirstOrDefault(x => x.Guest == null);
				if (ai != null)
					Every(a, AiSeconds, () => Cast(a, ai, ai.Skills.Where(s => s.ResourceCost <= ai.Now.Resource).OrderByDescending(s => s.ResourceCost).FirstOrDefault(), 0));
				At(a, a.Time + SessionSeconds - BoostSeconds, () =>
				{
					a.Boost = 2;
					All(a, new BattleMessageEntity { Type = BattleMessageType.BOOST });
				});
				At(a, a.Time + SessionSeconds, () => Finish(a, a.Fighters.OrderByDescending(x => (double)x.Now.Health / x.Root.Health).First()));
			});
		}

		/// <summary>A cast pays its resource at once and, after its cast time (scaled by the caster's speed), applies each effect after the effect's apply time.</summary>
		private void Cast(Arena a, Fighter f, SkillEntity skill, int cardsCount)
		{
			if (!a.Fighting || skill == null || f.Casting != null || skill.ResourceCost > f.Now.Resource) return;
			All(a, new BattleMessageEntity { Type = cardsCount > 0 ? BattleMessageType.COMBO : BattleMessageType.CAST, BattleTag = f.Tag, SkillId = skill.Id, Count = cardsCount });
			Change(a, f, "resource", -skill.ResourceCost);
			var cast = f.Casting = new object();
			At(a, a.Time + skill.CastTime * f.Now.Speed / 100000.0, () =>
			{
				if (f.Casting != cast) return;
				f.Casting = null;
				foreach (var e in skill.Effects)
				{
					var effect = e;
					At(a, a.Time + Math.Max(0, effect.ApplyTime) / 1000.0, () => Apply(a, f, effect));
				}
			});
		}

		/// <summary>A removal of health grows by the caster's attack and shrinks by the target's defence; a timed effect is undone when its time ends.</summary>
		private void Apply(Arena a, Fighter caster, EffectEntity e)
		{
			if (!a.Fighting) return;
			var target = e.Target == EffectTarget.TARGET_ME ? caster : Other(a, caster);
			var value = (int)Math.Round(e.Value) * (e.ChangeType == EffectChangeType.DELTA_ADD ? 1 : -1);
			if (e.TargetParameter == "health" && value < 0) value = Math.Min(0, value - caster.Now.Attack + target.Now.Defence);
			var done = Change(a, target, e.TargetParameter, value);
			if (e.IsInterrupt && target.Casting != null)
			{
				target.Casting = null;
				All(a, new BattleMessageEntity { Type = BattleMessageType.INTERRUPT, Snapshot = new SnapshotEntity { Metadata = new SnapshotMetadataEntity { InterrupterBattleTag = caster.Tag } } });
			}
			if (target.Now.Health == 0) Finish(a, Other(a, target));
			else if (e.EffectTime > 0) At(a, a.Time + e.EffectTime / 1000.0, () => Change(a, target, e.TargetParameter, -done));
		}

		/// <summary>Changes a value of the fighter within its bounds (health and resource 0..root, speed 20..200) and sends the change made.</summary>
		private int Change(Arena a, Fighter f, string parameter, int value)
		{
			var p = typeof(CharacterEntity).GetProperty(char.ToUpperInvariant(parameter[0]) + parameter.Substring(1));
			var was = (int)p.GetValue(f.Now);
			var to = parameter == "speed" ? Math.Clamp(was + value, 20, 200)
				: parameter == "health" || parameter == "resource" ? Math.Clamp(was + value, 0, (int)p.GetValue(f.Root)) : was + value;
			p.SetValue(f.Now, to);
			if (to == was || !a.Fighting) return to - was;
			var diff = new CharacterEntity();
			p.SetValue(diff, to - was);
			All(a, new BattleMessageEntity { Type = BattleMessageType.DIFF, Snapshot = new SnapshotEntity { Characters = new Dictionary<string, CharacterEntity> { { f.Tag, diff } } } });
			return to - was;
		}

		/// <summary>The first to end wins the fight (the winner of a time-out has the larger share of health; a leaver loses); the winner's battle experience grows.</summary>
		private void Finish(Arena a, Fighter winner)
		{
			if (a.Winner != null) return;
			a.Winner = winner;
			a.Fighting = false;
			if (winner.Guest != null) winner.Guest.BattleExp += WinPoints;
			foreach (var f in a.Fighters)
				Send(f, new BattleMessageEntity { Type = BattleMessageType.END, Victory = f == winner });
		}

		private static Fighter Other(Arena a, Fighter f)
		{
			return a.Fighters[0] == f ? a.Fighters[1] : a.Fighters[0];
		}

		private static SnapshotEntity Snapshot(Arena a, Func<Fighter, CharacterEntity> values)
		{
			return new SnapshotEntity { Characters = a.Fighters.ToDictionary(f => f.Tag, values) };
		}

		private static void At(Arena a, double time, Action action)
		{
			a.Due.Add(new KeyValuePair<double, Action>(time, action));
		}

		private static void Every(Arena a, double seconds, Action action)
		{
			At(a, a.Time + seconds, () =>
			{
				action();
				Every(a, seconds, action);
			});
		}

		/// <summary>Moves the arena's clock on, doing what falls due in time order until the fight ends.</summary>
		private static void Run(Arena a, double seconds)
		{
			var end = a.Time + seconds;
			while (a.Winner == null)
			{
				var next = a.Due.Where(d => d.Key <= end).OrderBy(d => d.Key).FirstOrDefault();
				if (next.Value == null) break;
				a.Due.Remove(next);
				a.Time = Math.Max(a.Time, next.Key);
				next.Value();
			}
			a.Time = end;
		}

		private static void All(Arena a, BattleMessageEntity m)
		{
			foreach (var f in a.Fighters)
				Send(f, m);
		}

		/// <summary>To a connected player (the AI and a player gone get nothing).</summary>
		private static void Send(Fighter f, BattleMessageEntity m)
		{
			if (f.Stream == null) return;
			var bytes = Server.Bytes(m);
			try
			{
				f.Stream.Write(new[] { (byte)(bytes.Length >> 24), (byte)(bytes.Length >> 16), (byte)(bytes.Length >> 8), (byte)bytes.Length }, 0, 4);
				f.Stream.Write(bytes, 0, bytes.Length);
			}
			catch (Exception)
			{
				f.Stream = null;
			}
		}

		private static BattleMessageEntity Receive(Stream stream)
		{
			try
			{
				var head = new byte[4];
				stream.ReadExactly(head);
				var body = new byte[head[0] << 24 | head[1] << 16 | head[2] << 8 | head[3]];
				stream.ReadExactly(body);
				return Server.Parse<BattleMessageEntity>(body);
			}
			catch (Exception)
			{
				return null;
			}
		}
	}
}
