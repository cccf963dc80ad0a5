/*
 * Keeps the entity given at construction as Root, and a Current entity that starts as the same
 * object and may be reassigned later.
 */
using TelsaFen.MeldaVel.Protocol.Battle;

namespace TelsaFen.MeldaVel.Client.Models
{
    public class LocalCharacter
    {
        public LocalCharacter(CharacterEntity entity)
        {
            Current = entity;
            Root = entity;
        }

        public CharacterEntity Root { get; set; }
        public CharacterEntity Current { get; set; }
    }
}
