// Stand-in for the game's server: the battle queue, which pairs a guest with the AI, or with the player it named once that player names it too.
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using TelsaFen.MeldaVel.Protocol;
using TelsaFen.MeldaVel.Protocol.Queue;

namespace TelsaFen.GameServer
{
	public class Queue
	{
		/// <summary>How long a query waits for a pair before it answers WAITING (the client asks again at once).</summary>
		private const int QueryWaitMs = 2000;

		/// <summary>The pass's error for a creature whose deck leaves an ability slot empty.</summary>
		public const string IncompleteDeck = "Fill every ability slot of the creature before a battle.";

		private class Entry
		{
			public string VillainPlayerId;
			public QueuePlayerEntity Player;
			public PassEntity Pass;
		}

		private readonly World world;
		private readonly BattleServer battles;
		private readonly Dictionary<Guest, Entry> entries = new Dictionary<Guest, Entry>();

		public Queue(World world, BattleServer battles)
		{
			this.world = world;
			this.battles = battles;
		}

		/// <summary>A deck with an empty slot is refused for any queue type, with the pass's Error, and nothing is queued.
		/// A Challenge meets the AI at once: a creature of type 1 (2 against a type 1) with the same deck; a private PvP waits for its pair.</summary>
		public PassEntity Enqueue(Guest g, EnqueueEntity e)
		{
			var creature = world.Creatures(g).Creatures.FirstOrDefault(c => c.Id == e.CreatureId);
			if (creature == null) throw new Refusal(404, "No creature " + e.CreatureId + ".");
			if (creature.ActiveAbilities.Count < creature.Spec.Root.MaxSkills)
				return new PassEntity { Result = QueueResultType.FAILED, Error = new ErrorEntity { Message = IncompleteDeck } };
			var abilities = world.Abilities(g);
			abilities.Abilities = abilities.Abilities.Where(a => creature.ActiveAbilities.Contains(a.Id)).ToList();
			var player = new QueuePlayerEntity { Creature = creature, Abilities = abilities };
			if (e.Type != QueueType.QUEUE_PVP)
			{
				var ai = new QueuePlayerEntity { Creature = Catalogue.CreatureEntity(0, creature.TypeId == 1 ? 2 : 1, creature.ActiveAbilities), Abilities = abilities };
				return Pair(g, player, null, ai)[0];
			}
			entries[g] = new Entry { VillainPlayerId = e.VillainPlayerId, Player = player };
			var villain = entries.Keys.FirstOrDefault(v => v.PlayerId == e.VillainPlayerId && entries[v].VillainPlayerId == g.PlayerId && entries[v].Pass == null);
			if (villain == null) return new PassEntity { Result = QueueResultType.WAITING };
			var passes = Pair(g, player, villain, entries[villain].Player);
			entries[villain].Pass = passes[1];
			entries.Remove(g);
			Monitor.PulseAll(world);
			return passes[0];
		}

		/// <summary>The pass once paired; FAILED for a guest that is not queued (dequeued meanwhile).</summary>
		public PassEntity Query(Guest g)
		{
			Entry e;
			if (entries.TryGetValue(g, out e) && e.Pass == null) Monitor.Wait(world, QueryWaitMs);
			if (!entries.TryGetValue(g, out e)) return new PassEntity { Result = QueueResultType.FAILED };
			if (e.Pass == null) return new PassEntity { Result = QueueResultType.WAITING };
			entries.Remove(g);
			return e.Pass;
		}

		public LongIdEntity Dequeue(Guest g)
		{
			entries.Remove(g);
			Monitor.PulseAll(world);
			return new LongIdEntity();
		}

		/// <summary>Opens the battle and answers each guest's pass (the AI gets none).</summary>
		private PassEntity[] Pair(Guest g, QueuePlayerEntity player, Guest villain, QueuePlayerEntity villainPlayer)
		{
			var arena = battles.Open(g, player, villain, villainPlayer);
			return arena.Fighters.Select(f => new PassEntity
			{
				Result = QueueResultType.SUCCEED,
				ArenaId = arena.Id,
				BattleTag = f.Tag,
				LeagueRankId = f.Guest == null ? 0 : Catalogue.BattleExp(f.Guest.BattleExp).Current.LeagueId,
				Players = arena.Fighters.ToDictionary(x => x.Tag, x => x.Player),
			}).ToArray();
		}
	}
}
