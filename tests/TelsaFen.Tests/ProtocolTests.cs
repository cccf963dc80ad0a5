/*
 * Serializes a populated PassEntity with RichThrift, parses it back, and checks that nested lists,
 * maps, structs and scalar edge values survive the round trip. It also checks that a cut-off body
 * yields null from parseBytesOrNull, and that a field id the target type does not declare is
 * skipped without losing the fields after it.
 */
using System.Collections.Generic;
using System.Linq;
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Protocol;
using TelsaFen.MeldaVel.Protocol.Abilities;
using TelsaFen.MeldaVel.Protocol.Battle;
using TelsaFen.MeldaVel.Protocol.Creatures;
using TelsaFen.MeldaVel.Protocol.Queue;
using Xunit;

namespace TelsaFen.Tests
{
    public class ProtocolTests
    {
        /// <summary>
        /// Builds the shared fixture, returning a new graph on each call so a test can serialize it
        /// twice and compare the bytes. The same skill object is used as Root, as Current and as
        /// the combo spec's Current, so it is written three times.
        /// </summary>
        private static PassEntity Pass()
        {
            var skill = new SkillEntity
            {
                Id = 7, ResourceCost = 3, CastTime = 1500, MetaType = SkillMetaType.Attack,
                Effects = new List<EffectEntity>
                {
                    new EffectEntity
                    {
                        // ApplyTime -1 and the double 12.5 check that a negative int keeps its
                        // sign and a fractional value keeps its precision.
                        Target = EffectTarget.TARGET_ME, ChangeType = EffectChangeType.DELTA_ADD, TargetParameter = "health",
                        ApplyTime = -1, EffectTime = 2000, IsInterrupt = true, Value = 12.5,
                    },
                },
            };
            // The id 40000000000 is above the Int32 range, so it round-trips only if written as a
            // 64-bit integer. NextRank is left unset so the parsed copy can be checked to be null.
            var ability = new AbilityEntity
            {
                Id = 40000000000L, TypeId = 7, RarityId = 2, StackSize = 3,
                Spec = new AbilitySpecEntity
                {
                    Root = skill, Current = skill,
                    Meta = new AbilityMetaEntity { Title = "Bolt", Animations = new Dictionary<int, long> { { 1, 4 } } },
                },
                CurrentRank = new AbilityRankEntity { Rank = 1, ValuesDiff = new Dictionary<int, double> { { -1, 0.5 } } },
            };
            var hero = new QueuePlayerEntity
            {
                Creature = new CreatureEntity { Id = 5, TypeId = 2, ActiveAbilities = new List<long> { ability.Id } },
                Abilities = new AbilitiesListEntity
                {
                    Abilities = new List<AbilityEntity> { ability },
                    ComboSpecs = new ComboSpecsEntity { SpecValues = new List<ComboSpecEntity> { new ComboSpecEntity { Current = skill } } },
                },
            };
            // The villain is an empty QueuePlayerEntity, so the map holds an entry with no fields
            // set next to a full one.
            return new PassEntity
            {
                Players = new Dictionary<string, QueuePlayerEntity> { { "hero", hero }, { "villain", new QueuePlayerEntity() } },
                BattleTag = "hero", ArenaId = "arena-1", LeagueRankId = 3, Result = QueueResultType.SUCCEED,
            };
        }

        [Fact]
        public void RoundTripKeepsEveryFieldOfNestedListsAndMaps()
        {
            var pass = RichThrift.parseBytes<PassEntity>(RichThrift.asBytes(Pass()));

            Assert.Equal(("hero", "arena-1", 3, QueueResultType.SUCCEED), (pass.BattleTag, pass.ArenaId, pass.LeagueRankId, pass.Result));
            // Assert.Equal compares the keys in order, so this also needs the parsed map to keep
            // insertion order.
            Assert.Equal(new[] { "hero", "villain" }, pass.Players.Keys);
            var hero = pass.Players["hero"];
            var ability = hero.Abilities.Abilities.Single();
            Assert.Equal(40000000000L, hero.Creature.ActiveAbilities.Single());
            Assert.Equal(4, ability.Spec.Meta.Animations[1]);
            Assert.Equal(0.5, ability.CurrentRank.ValuesDiff[-1]);
            Assert.Null(ability.NextRank);
            var effect = hero.Abilities.ComboSpecs.SpecValues.Single().Current.Effects.Single();
            Assert.Equal((EffectTarget.TARGET_ME, EffectChangeType.DELTA_ADD, "health", -1, 2000, true, 12.5),
                (effect.Target, effect.ChangeType, effect.TargetParameter, effect.ApplyTime, effect.EffectTime, effect.IsInterrupt, effect.Value));
            // Written again, the copy gives the same bytes, so no field was lost on the way.
            Assert.Equal(RichThrift.asBytes(Pass()), RichThrift.asBytes(pass));
        }

        [Fact]
        public void TruncatedBodyParsesToNull()
        {
            var bytes = RichThrift.asBytes(Pass());

            // Taking half of the serialized length leaves the body unfinished, and the OrNull
            // variant must report that as null instead of throwing.
            Assert.Null(RichThrift.parseBytesOrNull<PassEntity>(bytes.Take(bytes.Length / 2).ToArray()));
        }

        [Fact]
        public void UnknownFieldIsSkipped()
        {
            // A field header (type Struct, id 9) with a whole PassEntity as its value, ahead of ErrorEntity's own field.
            var header = new byte[] { 12, 0, 9 };
            // Message comes after the unknown field, so the parser can reach it only by skipping
            // the whole nested PassEntity using its type tag.
            var bytes = header.Concat(RichThrift.asBytes(Pass())).Concat(RichThrift.asBytes(new ErrorEntity { Message = "queue closed" })).ToArray();

            Assert.Equal("queue closed", RichThrift.parseBytes<ErrorEntity>(bytes).Message);
        }
    }
}
