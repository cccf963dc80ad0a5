/*
 * Pairs an ability's protocol spec with the client-side assets that render it.
 */
using TelsaFen.MeldaVel.Protocol.Abilities;

namespace TelsaFen.MeldaVel.Client.Models
{
    public class MetaAbility
    {
        public MetaAbility(){}

        public AbilitySpecEntity Spec { get; set; }
        public SkillRender Render { get; set; }
    }
}
