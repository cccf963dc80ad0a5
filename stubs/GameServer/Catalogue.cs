// Stand-in for the game's server: its one catalogue of game content (creature types, abilities, combos, leagues, collection ranks, boxes).
using System;
using System.Collections.Generic;
using System.Linq;
using TelsaFen.MeldaVel.Protocol.Abilities;
using TelsaFen.MeldaVel.Protocol.Battle;
using TelsaFen.MeldaVel.Protocol.Creatures;
using TelsaFen.MeldaVel.Protocol.Meta;
using TelsaFen.MeldaVel.Protocol.Players;

namespace TelsaFen.GameServer
{
	public static class Catalogue
	{
		public class CreatureType
		{
			public int TypeId, Resource2Cost, MaxSkills;
			public int[] InvalidSkills;
			/// <summary>Attack, Defence, Speed, Health, Resource at collection rank 1, and what each higher rank adds.</summary>
			public int[] Root, Diff;
		}

		public class Ability
		{
			public int TypeId, RarityId, ResourceCost, CastTime;
			public string Title;
			public SkillMetaType MetaType;
			public EffectEntity[] Effects;
		}

		public class Rank
		{
			public int StackSize, Resource1Uprank, CollectionRate;
		}

		/// <summary>The protocol names only the caster and adding; the client shows any other target as the enemy and any other change with a minus.</summary>
		public const EffectTarget Enemy = (EffectTarget)2;
		public const EffectChangeType Remove = (EffectChangeType)2;

		/// <summary>What a rank adds to every effect value, as a share of the rank below (ValuesDiff key -1: all effects).</summary>
		public const double RankValueDiff = 0.25;

		public const int MaxEnergy = 100, EnergyRefreshResource2 = 5;
		public const int StartResource1 = 150, StartResource2 = 30, StarterCardStack = 6;

		public static readonly CreatureType[] CreatureTypes =
		{
			new CreatureType { TypeId = 1, Resource2Cost = 20, MaxSkills = 8, InvalidSkills = new[] { 10 },
				Root = new[] { 0, 0, 100, 1000, 10 }, Diff = new[] { 5, 3, -2, 50, 1 } },
			new CreatureType { TypeId = 2, Resource2Cost = 25, MaxSkills = 8, InvalidSkills = new[] { 9 },
				Root = new[] { 10, -5, 90, 900, 12 }, Diff = new[] { 4, 4, -3, 40, 1 } },
			new CreatureType { TypeId = 3, Resource2Cost = 20, MaxSkills = 6, InvalidSkills = new[] { 9, 10 },
				Root = new[] { -10, 10, 110, 1200, 8 }, Diff = new[] { 3, 5, -1, 60, 1 } },
			new CreatureType { TypeId = 4, Resource2Cost = 25, MaxSkills = 6, InvalidSkills = new[] { 2 },
				Root = new[] { 20, -10, 80, 800, 14 }, Diff = new[] { 6, 2, -4, 30, 2 } },
			new CreatureType { TypeId = 5, Resource2Cost = 20, MaxSkills = 8, InvalidSkills = new[] { 11 },
				Root = new[] { 5, 5, 100, 1000, 10 }, Diff = new[] { 4, 4, -2, 50, 1 } },
			new CreatureType { TypeId = 6, Resource2Cost = 25, MaxSkills = 8, InvalidSkills = new[] { 12 },
				Root = new[] { 0, 15, 120, 1300, 9 }, Diff = new[] { 3, 6, -1, 70, 1 } },
		};

		public static readonly Ability[] Abilities =
		{
			A(1, 1, "Strike", 2, 800, SkillMetaType.Attack, E(false, "health", false, 40)),
			A(2, 1, "Heal", 3, 1200, SkillMetaType.Heal, E(true, "health", true, 60)),
			A(3, 1, "Focus", 1, 600, SkillMetaType.Buff, E(true, "resource", true, 3)),
			A(4, 1, "Drain", 2, 1000, SkillMetaType.Debuff, E(false, "resource", false, 2)),
			A(5, 1, "Rage", 3, 1500, SkillMetaType.Buff, E(true, "attack", true, 20, -1, 5000)),
			A(6, 1, "Shield", 3, 1500, SkillMetaType.Buff, E(true, "defence", true, 25, -1, 5000)),
			A(7, 1, "Slow", 3, 1400, SkillMetaType.Debuff, E(false, "speed", true, 30, -1, 4000)),
			A(8, 1, "Jab", 1, 500, SkillMetaType.Attack, E(false, "health", false, 20)),
			A(9, 2, "Fireball", 5, 2200, SkillMetaType.Attack, E(false, "health", false, 120, -1, -1, true)),
			A(10, 2, "Weaken", 4, 1800, SkillMetaType.Debuff, E(false, "defence", false, 20, -1, 5000)),
			A(11, 3, "Thunder", 7, 2600, SkillMetaType.Attack, E(false, "health", false, 200, 500, -1, true)),
			A(12, 3, "Renewal", 6, 2400, SkillMetaType.Heal, E(true, "health", true, 150), E(true, "resource", true, 2)),
		};

		/// <summary>Combos, sent as the abilities list's ComboSpecs: the one at index N is cast by a chain of N + 1 cards, one for each length a panel of four can chain.</summary>
		public static readonly Ability[] Combos =
		{
			A(101, 2, "Double Strike", 0, 1000, SkillMetaType.Attack, E(false, "health", false, 100)),
			A(102, 2, "Second Wind", 0, 1000, SkillMetaType.Heal, E(true, "health", true, 150)),
			A(103, 3, "Triple Strike", 0, 1200, SkillMetaType.Attack, E(false, "health", false, 180)),
			A(104, 3, "Onslaught", 0, 1400, SkillMetaType.Attack, E(false, "health", false, 260)),
		};

		/// <summary>Ability ranks 1-4: the stack reached (copies owned), the Resource1 the rank costs and the collection points it is worth, both times the rarity.</summary>
		public static readonly Rank[] Ranks =
		{
			new Rank { StackSize = 1, Resource1Uprank = 0, CollectionRate = 1 },
			new Rank { StackSize = 3, Resource1Uprank = 100, CollectionRate = 3 },
			new Rank { StackSize = 6, Resource1Uprank = 250, CollectionRate = 6 },
			new Rank { StackSize = 10, Resource1Uprank = 600, CollectionRate = 10 },
		};

		/// <summary>Leagues 1-4: battle experience required and the cards they preview.</summary>
		public static readonly int[] LeaguePoints = { 0, 100, 300, 600 };
		public static readonly int[][] LeaguePreviews = { new int[0], new[] { 9, 10 }, new[] { 10, 11 }, new[] { 11, 12 } };

		/// <summary>Collection ranks 1-5: collection points required.</summary>
		public static readonly int[] CollectionPoints = { 0, 10, 25, 50, 100 };

		/// <summary>Boxes (chests) of ranks 4-6: the Resource2 price in the shop, and the gold, gems and card picks inside.</summary>
		public static int BoxPrice(int rankId) { return rankId == 4 ? 10 : rankId == 5 ? 20 : 40; }
		public static int BoxResource1(int rankId) { return 50 * (rankId - 3); }
		public static int BoxResource2(int rankId) { return rankId == 6 ? 10 : rankId == 5 ? 3 : 0; }

		/// <summary>Card picks of a box (type, copies): rank 4 holds two commons, 5 two commons and a rare, 6 three commons and a mythic; a common comes twice.</summary>
		public static List<KeyValuePair<int, int>> BoxCards(int rankId, int seed)
		{
			var picks = new Dictionary<int, int>();
			for (var k = 0; k < rankId - 2; k++)
			{
				var pool = Abilities.Where(x => x.RarityId == (k == rankId - 3 ? rankId - 3 : 1)).ToArray();
				var a = pool[(seed * 5 + k * 3) % pool.Length];
				picks[a.TypeId] = (picks.ContainsKey(a.TypeId) ? picks[a.TypeId] : 0) + (a.RarityId == 1 ? 2 : 1);
			}
			return picks.ToList();
		}

		public static CreatureType FindType(int typeId) { return CreatureTypes.FirstOrDefault(t => t.TypeId == typeId); }
		public static Ability FindAbility(int typeId) { return Abilities.FirstOrDefault(a => a.TypeId == typeId); }

		public static int RateAt(Ability a, int rank) { return Ranks[rank - 1].CollectionRate * a.RarityId; }

		public static CreatureEntity CreatureEntity(long id, int typeId, List<long> active)
		{
			var t = FindType(typeId);
			return new CreatureEntity
			{
				Id = id,
				TypeId = typeId,
				ActiveAbilities = new List<long>(active),
				Spec = new CreatureSpecEntity { Root = Layer(t, t.Root, true), Diff = Layer(t, t.Diff, false) },
			};
		}

		private static CreatureSpecLayerEntity Layer(CreatureType t, int[] s, bool root)
		{
			return new CreatureSpecLayerEntity
			{
				Attack = s[0], Defence = s[1], Speed = s[2], Health = s[3], Resource = s[4],
				MaxSkills = root ? t.MaxSkills : 0,
				InvalidSkills = root ? t.InvalidSkills.ToList() : new List<int>(),
			};
		}

		/// <summary>An ability at a rank; each rank multiplies its effect values by 1 + RankValueDiff.</summary>
		public static AbilityEntity AbilityEntity(long id, Ability a, int rank, int stack)
		{
			return new AbilityEntity
			{
				Id = id,
				TypeId = a.TypeId,
				RarityId = a.RarityId,
				StackSize = stack,
				Spec = new AbilitySpecEntity { Root = Skill(a, 1), Current = Skill(a, rank), Meta = new AbilityMetaEntity { Title = a.Title, Animations = CreatureTypes.ToDictionary(t => t.TypeId, t => a.MetaType == SkillMetaType.Attack ? 1L : 3L) } },
				CurrentRank = RankEntity(a, rank),
				NextRank = rank < Ranks.Length ? RankEntity(a, rank + 1) : null,
			};
		}

		public static ComboSpecEntity ComboEntity(Ability c)
		{
			return new ComboSpecEntity { Current = Skill(c, 1) };
		}

		public static SkillEntity Skill(Ability a, int rank)
		{
			return new SkillEntity
			{
				Id = a.TypeId,
				MetaType = a.MetaType,
				ResourceCost = a.ResourceCost,
				CastTime = a.CastTime,
				Effects = a.Effects.Select(e => new EffectEntity
				{
					Target = e.Target, ChangeType = e.ChangeType, TargetParameter = e.TargetParameter,
					ApplyTime = e.ApplyTime, EffectTime = e.EffectTime, IsInterrupt = e.IsInterrupt,
					Value = e.Value * Math.Pow(1 + RankValueDiff, rank - 1),
				}).ToList(),
			};
		}

		private static AbilityRankEntity RankEntity(Ability a, int rank)
		{
			return new AbilityRankEntity
			{
				Rank = rank,
				StackSize = Ranks[rank - 1].StackSize,
				CollectionRate = RateAt(a, rank),
				Resource1Uprank = Ranks[rank - 1].Resource1Uprank * a.RarityId,
				ApplyTimeDiff = new Dictionary<int, double>(),
				EffectTimeDiff = new Dictionary<int, double>(),
				ValuesDiff = new Dictionary<int, double> { { -1, rank > 1 ? RankValueDiff : 0 } },
			};
		}

		public static List<LeagueEntity> Leagues()
		{
			return LeaguePoints.Select((p, i) => new LeagueEntity
			{
				Id = i + 1,
				RequiresPoints = p,
				AvailableAbilities = new AbilitiesListEntity
				{
					Abilities = LeaguePreviews[i].Select(t => AbilityEntity(0, FindAbility(t), 1, 0)).ToList(),
				},
			}).ToList();
		}

		/// <summary>Battle experience with the league it reaches and the next one (none past the last).</summary>
		public static BattleExpEntity BattleExp(int points)
		{
			var i = LeaguePoints.Count(p => p <= points) - 1;
			return new BattleExpEntity
			{
				Points = points,
				OverPoints = points - LeaguePoints[i],
				Current = new LeagueRankLayerEntity { LeagueId = i + 1, BattleExp = LeaguePoints[i] },
				Nxt = i + 1 < LeaguePoints.Length ? new LeagueRankLayerEntity { LeagueId = i + 2, BattleExp = LeaguePoints[i + 1] } : null,
			};
		}

		public static CollectionRankEntity CollectionRank(int points)
		{
			var i = CollectionPoints.Count(p => p <= points) - 1;
			return new CollectionRankEntity
			{
				Points = points,
				Current = new CollectionRankLayerEntity { RankId = i + 1, Points = CollectionPoints[i] },
				Nxt = i + 1 < CollectionPoints.Length ? new CollectionRankLayerEntity { RankId = i + 2, Points = CollectionPoints[i + 1] } : null,
			};
		}

		public static List<CollectionEntity> Collection()
		{
			return CollectionPoints.Select((p, i) => new CollectionEntity { RankLayer = new CollectionRankLayerEntity { RankId = i + 1, Points = p } }).ToList();
		}

		private static Ability A(int typeId, int rarityId, string title, int cost, int castTime, SkillMetaType meta, params EffectEntity[] effects)
		{
			return new Ability { TypeId = typeId, RarityId = rarityId, Title = title, ResourceCost = cost, CastTime = castTime, MetaType = meta, Effects = effects };
		}

		/// <summary>One effect: on the caster (self) or the enemy, the parameter, added or removed, the value, ms before it applies (-1 at once), ms it lasts (-1 for good), interrupts a cast.</summary>
		private static EffectEntity E(bool self, string parameter, bool add, double value, int applyTime = -1, int effectTime = -1, bool interrupt = false)
		{
			return new EffectEntity
			{
				Target = self ? EffectTarget.TARGET_ME : Enemy,
				TargetParameter = parameter,
				ChangeType = add ? EffectChangeType.DELTA_ADD : Remove,
				Value = value, ApplyTime = applyTime, EffectTime = effectTime, IsInterrupt = interrupt,
			};
		}
	}
}
