using TelsaFen.MeldaVel.Protocol.Battle;
using TelsaFen.MeldaVel.Protocol.Creatures;

namespace TelsaFen.MeldaVel.Client.Models.Battle
{
    public static class RichCreatureSpecEntity
    {
        /// <summary>
        /// The creature's stats as a battle character: each root value plus the diff its
        /// collection rank adds, as the creature details screen shows them. The spec carries no
        /// type id, so Id stays 0.
        /// </summary>
        public static CharacterEntity CurrentSpec(CreatureSpecEntity spec)
        {
            return new CharacterEntity
            {
                Health = spec.Root.Health + spec.Diff.Health,
                Resource = spec.Root.Resource + spec.Diff.Resource,
                Attack = spec.Root.Attack + spec.Diff.Attack,
                Defence = spec.Root.Defence + spec.Diff.Defence,
                Speed = spec.Root.Speed + spec.Diff.Speed
            };
        }
    }
}
