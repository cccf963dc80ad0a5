// Stand-in for the game's server: the guests, their belongings and the map's chests, in memory, and what each request does to them.
using System;
using System.Collections.Generic;
using System.Linq;
using TelsaFen.MeldaVel.Protocol;
using TelsaFen.MeldaVel.Protocol.Abilities;
using TelsaFen.MeldaVel.Protocol.Auth;
using TelsaFen.MeldaVel.Protocol.Creatures;
using TelsaFen.MeldaVel.Protocol.Markers;
using TelsaFen.MeldaVel.Protocol.Meta;
using TelsaFen.MeldaVel.Protocol.Players;
using TelsaFen.MeldaVel.Protocol.Purchases;

namespace TelsaFen.GameServer
{
	/// <summary>A refused request: the HTTP status and the message of the ErrorEntity sent back.</summary>
	public class Refusal : Exception
	{
		public readonly int Code;
		public Refusal(int code, string message) : base(message) { Code = code; }
	}

	public class Guest
	{
		public long IndexId;
		public string PlayerId, Token, BattleKey, DisplayName = string.Empty;
		public int Resource1 = Catalogue.StartResource1, Resource2 = Catalogue.StartResource2, BattleExp, Candidate, Purchases;
		public bool StarterTaken, HasPoint, Visible;
		public double Lat, Lng;
		public readonly List<Creature> Creatures = new List<Creature>();
		public readonly List<Card> Cards = new List<Card>();
	}

	public class Creature
	{
		public long Id;
		public int TypeId, Energy = Catalogue.MaxEnergy;
		public List<long> Active = new List<long>();
	}

	public class Card
	{
		public long Id;
		public int TypeId, Rank = 1, Stack;
	}

	public class Marker
	{
		public long Id;
		public int RankId;
		public double Lat, Lng;
	}

	public class World
	{
		private const double AreaDegrees = 0.01, MetersPerDegree = 111320;
		private static readonly double[][] ChestPlaces = { new[] { 10.0, 0 }, new[] { 0, 60.0 }, new[] { -120.0, 0 }, new[] { 0, -200.0 } };

		private readonly Dictionary<string, Guest> guests = new Dictionary<string, Guest>();
		private readonly Dictionary<long, Marker> markers = new Dictionary<long, Marker>();
		private readonly HashSet<string> areas = new HashSet<string>();
		private long nextId = 1, nextIndexId = 1;

		public Guest FindGuest(string token)
		{
			Guest g;
			return token != null && guests.TryGetValue(token, out g) ? g : null;
		}

		public AuthResultEntity Auth(AuthEntity entity)
		{
			var g = new Guest { IndexId = nextIndexId++, Token = Guid.NewGuid().ToString("N"), BattleKey = Guid.NewGuid().ToString("N") };
			g.PlayerId = "guest" + g.IndexId;
			g.Candidate = g.IndexId % 2 == 1 ? 1 : 2;
			guests[g.Token] = g;
			return new AuthResultEntity { PlayerIndexId = g.IndexId, AccessToken = g.Token, BattleKey = g.BattleKey };
		}

		/// <summary>Once per guest: a creature of its candidate's type, one copy of each common card, and more copies of the candidate's own card.</summary>
		public StarterBoxEntity StarterBox(Guest g)
		{
			if (g.StarterTaken) throw new Refusal(403, "The starter box is already taken.");
			g.StarterTaken = true;
			var creature = new Creature { Id = nextId++, TypeId = g.Candidate };
			g.Creatures.Add(creature);
			foreach (var a in Catalogue.Abilities.Where(a => a.RarityId == 1))
				AddCards(g, a.TypeId, a.TypeId == g.Candidate ? Catalogue.StarterCardStack : 1);
			var card = g.Cards.First(c => c.TypeId == g.Candidate);
			return new StarterBoxEntity { Creature = ToEntity(creature), CreatureAbility = ToEntity(card) };
		}

		public PlayerEntity Player(Guest g)
		{
			return new PlayerEntity
			{
				Id = g.IndexId,
				PlayerId = g.PlayerId,
				DisplayName = g.DisplayName,
				Resource1 = g.Resource1,
				Resource2 = g.Resource2,
				BattleExp = Catalogue.BattleExp(g.BattleExp),
				Rank = Catalogue.CollectionRank(g.Cards.Sum(c => Catalogue.RateAt(Catalogue.FindAbility(c.TypeId), c.Rank))),
			};
		}

		public CreaturesListEntity Creatures(Guest g)
		{
			return new CreaturesListEntity { Creatures = g.Creatures.Select(ToEntity).ToList() };
		}

		public static CreaturesTypesListEntity CreaturesTypes()
		{
			return new CreaturesTypesListEntity
			{
				CreaturesTypes = Catalogue.CreatureTypes.Select(t => new CreatureTypeEntity { TypeId = t.TypeId, Resource2Cost = t.Resource2Cost }).ToList(),
			};
		}

		/// <summary>Fills the creature's energy, paying Resource2 when it was not full.</summary>
		public LongIdEntity RefreshEnergy(Guest g, long id)
		{
			var c = FindCreature(g, id);
			if (c.Energy < Catalogue.MaxEnergy)
			{
				Pay(g, 0, Catalogue.EnergyRefreshResource2);
				c.Energy = Catalogue.MaxEnergy;
			}
			return new LongIdEntity();
		}

		public AbilitiesListEntity Abilities(Guest g)
		{
			return new AbilitiesListEntity
			{
				Abilities = g.Cards.OrderBy(c => c.Id).Select(ToEntity).ToList(),
				NonExistentOpt = Catalogue.Abilities.Where(a => g.Cards.All(c => c.TypeId != a.TypeId))
					.Select(a => Catalogue.AbilityEntity(0, a, 1, 0)).ToList(),
				ComboSpecs = new ComboSpecsEntity { SpecValues = Catalogue.Combos.Select(Catalogue.ComboEntity).ToList() },
			};
		}

		/// <summary>A new creature of the asked type, paid with the type's Resource2 cost; its deck starts empty.</summary>
		public CreatureEntity CreateCreature(Guest g, CreatureEntity entity)
		{
			var t = Catalogue.FindType(entity.TypeId);
			if (t == null) throw new Refusal(400, "Unknown creature type " + entity.TypeId + ".");
			Pay(g, 0, t.Resource2Cost);
			var c = new Creature { Id = nextId++, TypeId = t.TypeId };
			g.Creatures.Add(c);
			return ToEntity(c);
		}

		/// <summary>Saves the deck: owned cards, each once, none the type refuses, at most MaxSkills.</summary>
		public CreatureEntity UpdateCreature(Guest g, long id, CreatureEntity entity)
		{
			var c = FindCreature(g, id);
			var t = Catalogue.FindType(c.TypeId);
			var deck = entity.ActiveAbilities ?? new List<long>();
			if (deck.Count > t.MaxSkills || deck.Distinct().Count() != deck.Count)
				throw new Refusal(400, "A deck holds up to " + t.MaxSkills + " different cards.");
			foreach (var cardId in deck)
			{
				var card = g.Cards.FirstOrDefault(x => x.Id == cardId);
				if (card == null || t.InvalidSkills.Contains(card.TypeId)) throw new Refusal(400, "Card " + cardId + " can't go in this deck.");
			}
			c.Active = new List<long>(deck);
			return ToEntity(c);
		}

		public LongIdEntity DeleteCreature(Guest g, long id)
		{
			g.Creatures.Remove(FindCreature(g, id));
			return new LongIdEntity();
		}

		/// <summary>Raises the card one rank when its stack reaches the next rank's, paying that rank's Resource1Uprank.</summary>
		public AbilitiesListEntity Upgrade(Guest g, long id)
		{
			var card = g.Cards.FirstOrDefault(c => c.Id == id);
			if (card == null) throw new Refusal(404, "No card " + id + ".");
			if (card.Rank >= Catalogue.Ranks.Length) throw new Refusal(412, "The card is at its last rank.");
			var next = Catalogue.Ranks[card.Rank];
			if (card.Stack < next.StackSize) throw new Refusal(412, "Not enough copies of the card.");
			Pay(g, next.Resource1Uprank * Catalogue.FindAbility(card.TypeId).RarityId, 0);
			card.Rank++;
			return Abilities(g);
		}

		public PlayerMarkerEntity PutPoint(Guest g, double lat, double lng, bool visible)
		{
			g.Lat = lat;
			g.Lng = lng;
			g.Visible = visible;
			g.HasPoint = true;
			return ToMarker(g);
		}

		/// <summary>Guests that showed themselves within the radius (meters), the asker among them when visible.</summary>
		public MarkersEntity Nearby(double lat, double lng, int radius)
		{
			return new MarkersEntity
			{
				Markers = new List<MarkerEntity>(),
				Players = guests.Values.Where(g => g.HasPoint && g.Visible && Meters(lat, lng, g.Lat, g.Lng) <= radius).OrderBy(g => g.IndexId).Select(ToMarker).ToList(),
			};
		}

		/// <summary>Chests within the radius (meters). The first ask in an area places its chests around the asked point; they stay until taken.</summary>
		public MarkersEntity Markers(double lat, double lng, int radius)
		{
			if (areas.Add(Math.Floor(lat / AreaDegrees) + ":" + Math.Floor(lng / AreaDegrees)))
			{
				for (var i = 0; i < ChestPlaces.Length; i++)
				{
					var m = new Marker { Id = nextId++, RankId = 4 + i % 3 };
					m.Lat = lat + ChestPlaces[i][0] / MetersPerDegree;
					m.Lng = lng + ChestPlaces[i][1] / (MetersPerDegree * Math.Cos(lat * Math.PI / 180));
					markers[m.Id] = m;
				}
			}
			return new MarkersEntity
			{
				Markers = markers.Values.Where(m => Meters(lat, lng, m.Lat, m.Lng) <= radius)
					.Select(m => new MarkerEntity { Id = m.Id, Lat = m.Lat, Lng = m.Lng, RankId = m.RankId }).ToList(),
				Players = new List<PlayerMarkerEntity>(),
			};
		}

		public PurchaseEntity ApplyMarker(Guest g, long id)
		{
			Marker m;
			if (!markers.TryGetValue(id, out m)) throw new Refusal(404, "No chest " + id + " here.");
			markers.Remove(id);
			return OpenBox(g, m.RankId, (int)m.Id);
		}

		/// <summary>A box of rank 4, 5 or 6 bought with Resource2.</summary>
		public PurchaseEntity BuyBox(Guest g, int rankId)
		{
			if (rankId < 4 || rankId > 6) throw new Refusal(400, "No box of rank " + rankId + ".");
			Pay(g, 0, Catalogue.BoxPrice(rankId));
			return OpenBox(g, rankId, ++g.Purchases);
		}

		/// <summary>The two candidates, players 1 and 2, with their voters' battle experience as votes.</summary>
		public PlayersListEntity Elections()
		{
			return new PlayersListEntity
			{
				Players = new[] { 1, 2 }.Select(n => new PlayerEntity
				{
					Id = n,
					PlayerId = "candidate" + n,
					BattleExp = Catalogue.BattleExp(guests.Values.Where(g => g.Candidate == n).Sum(g => g.BattleExp)),
				}).ToList(),
			};
		}

		private PurchaseEntity OpenBox(Guest g, int rankId, int seed)
		{
			var contents = new BoxContentsEntity
			{
				Resource1 = Catalogue.BoxResource1(rankId),
				Resource2 = Catalogue.BoxResource2(rankId),
				Abilities = new List<BoxAbilityEntity>(),
			};
			g.Resource1 += contents.Resource1;
			g.Resource2 += contents.Resource2;
			foreach (var pick in Catalogue.BoxCards(rankId, seed))
				contents.Abilities.Add(new BoxAbilityEntity { Ability = ToEntity(AddCards(g, pick.Key, pick.Value)), Count = pick.Value });
			return new PurchaseEntity { BoxRankId = rankId, EnergyDiff = 0, BoxContents = contents };
		}

		private Card AddCards(Guest g, int typeId, int count)
		{
			var card = g.Cards.FirstOrDefault(c => c.TypeId == typeId);
			if (card == null) g.Cards.Add(card = new Card { Id = nextId++, TypeId = typeId });
			card.Stack += count;
			return card;
		}

		private static void Pay(Guest g, int resource1, int resource2)
		{
			if (g.Resource1 < resource1 || g.Resource2 < resource2) throw new Refusal(412, "Not enough resources.");
			g.Resource1 -= resource1;
			g.Resource2 -= resource2;
		}

		private static Creature FindCreature(Guest g, long id)
		{
			var c = g.Creatures.FirstOrDefault(x => x.Id == id);
			if (c == null) throw new Refusal(404, "No creature " + id + ".");
			return c;
		}

		private static CreatureEntity ToEntity(Creature c)
		{
			return Catalogue.CreatureEntity(c.Id, c.TypeId, c.Active);
		}

		private static AbilityEntity ToEntity(Card c)
		{
			return Catalogue.AbilityEntity(c.Id, Catalogue.FindAbility(c.TypeId), c.Rank, c.Stack);
		}

		private static PlayerMarkerEntity ToMarker(Guest g)
		{
			return new PlayerMarkerEntity
			{
				PlayerId = g.PlayerId,
				PlayerIndexId = g.IndexId,
				Lat = g.Lat,
				Lng = g.Lng,
				CharacterType = g.Creatures.Count > 0 ? g.Creatures[0].TypeId : 0,
			};
		}

		private static double Meters(double lat1, double lng1, double lat2, double lng2)
		{
			double r = Math.PI / 180, dLat = (lat2 - lat1) * r, dLng = (lng2 - lng1) * r;
			var h = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(lat1 * r) * Math.Cos(lat2 * r) * Math.Pow(Math.Sin(dLng / 2), 2);
			return 2 * 6371000 * Math.Asin(Math.Sqrt(h));
		}
	}
}
