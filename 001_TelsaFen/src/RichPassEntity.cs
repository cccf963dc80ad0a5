/*
 * Extension methods for a PassEntity: one copies each player's current creature spec into a new
 * SnapshotEntity's Characters, keyed as in Players; the others return the player stored under
 * BattleTag and the first player stored under any other key.
 */
using System.Linq;
using TelsaFen.MeldaVel.Client.Models.Battle;
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Protocol.Battle;
using TelsaFen.MeldaVel.Protocol.Queue;

public static class RichPassEntity
{
    public static SnapshotEntity ToSnapshotCompat(this PassEntity entity)
    {
        var snapshot = new SnapshotEntity();

        var characters = entity.Players.ToDictionary(
            entry => entry.Key,
            entry => RichCreatureSpecEntity.CurrentSpec(entry.Value.Creature.Spec));
        snapshot.Characters = characters;

        return snapshot;
    }

    public static QueuePlayerEntity SelfPlayer(this PassEntity entity)
    {
        return entity.Players[entity.BattleTag];
    }

    public static QueuePlayerEntity VillainPlayer(this PassEntity entity)
    {
        // First throws InvalidOperationException when Players holds no key other than BattleTag.
        return (from e in entity.Players where e.Key != entity.BattleTag select e.Value).First();
    }
}
