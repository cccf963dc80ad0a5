/*
 * Pairs a combo's protocol spec with the client-side assets that render it.
 */
using TelsaFen.MeldaVel.Protocol.Abilities;

namespace TelsaFen.MeldaVel.Client.Models
{
    public class MetaCombo
    {
        public MetaCombo(){}

        public ComboSpecEntity Spec { get; set; }
        public SkillRender Render { get; set; }
    }
}
