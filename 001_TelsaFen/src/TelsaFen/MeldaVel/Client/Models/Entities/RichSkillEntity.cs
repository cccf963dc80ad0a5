/*
 * Works out a skill's meta type on the client when the protocol entity reports none. LocalMetaType
 * returns the stored MetaType unless it is KNotPresent and effects exist. In that case it walks
 * the effects in order and classifies the skill by the first effect whose TargetParameter matches
 * one of six names, using that effect's ChangeType and returning at once. If no effect matches,
 * the stored value comes back.
 */
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Protocol.Battle;

namespace TelsaFen.MeldaVel.Client.Models.Entities
{
    public static class RichSkillEntity
    {
        public static SkillMetaType LocalMetaType(this SkillEntity entity)
        {
            // A skill that already has a meta type is returned unchanged, whatever its effects
            // say.
            if (entity.MetaType == SkillMetaType.KNotPresent && !entity.Effects.IsNullOrEmpty())
            {
                // Only the first effect with a recognised TargetParameter counts, and the others
                // are skipped. For example, effects ["mana" DELTA_ADD, "speed" other, "health"
                // DELTA_ADD] give Debuff from speed, and health is never reached. Names are
                // compared with ==, so "Health" would not match.
                foreach (var effect in entity.Effects)
                {
                    // For health, a DELTA_ADD change counts as a heal and any other change type as
                    // damage.
                    if (effect.TargetParameter == "health")
                    {
                        return effect.ChangeType == EffectChangeType.DELTA_ADD
                            ? SkillMetaType.Heal 
                            : SkillMetaType.Attack;
                    }
                    // Resource changes are Buff when DELTA_ADD and Debuff otherwise, for any
                    // target.
                    if (effect.TargetParameter == "resource")
                    {
                        return effect.ChangeType == EffectChangeType.DELTA_ADD
                            ? SkillMetaType.Buff
                            : SkillMetaType.Debuff;
                    }
                    if (effect.TargetParameter == "attack")
                    {
                        // Both branches give the same answer, so for attack the result depends
                        // only on ChangeType, for TARGET_ME and any other target alike. Defence,
                        // speed and rps below follow the same rule.
                        if (effect.Target == EffectTarget.TARGET_ME) {
                            return effect.ChangeType == EffectChangeType.DELTA_ADD
                                ? SkillMetaType.Buff
                                : SkillMetaType.Debuff;
                        }
                        return effect.ChangeType == EffectChangeType.DELTA_ADD
                            ? SkillMetaType.Buff
                            : SkillMetaType.Debuff;
                    }
                    if (effect.TargetParameter == "defence")
                    {
                        if (effect.Target == EffectTarget.TARGET_ME) {
                            return effect.ChangeType == EffectChangeType.DELTA_ADD
                                ? SkillMetaType.Buff
                                : SkillMetaType.Debuff;
                        }
                        return effect.ChangeType == EffectChangeType.DELTA_ADD
                            ? SkillMetaType.Buff
                            : SkillMetaType.Debuff;
                    }
                    if (effect.TargetParameter == "speed")
                    {
                        if (effect.Target == EffectTarget.TARGET_ME) {
                            return effect.ChangeType == EffectChangeType.DELTA_ADD
                                ? SkillMetaType.Buff
                                : SkillMetaType.Debuff;
                        }
                        return effect.ChangeType == EffectChangeType.DELTA_ADD
                            ? SkillMetaType.Buff
                            : SkillMetaType.Debuff;
                    }
                    if (effect.TargetParameter == "rps")
                    {
                        if (effect.Target == EffectTarget.TARGET_ME) {
                            return effect.ChangeType == EffectChangeType.DELTA_ADD
                                ? SkillMetaType.Buff
                                : SkillMetaType.Debuff;
                        }
                        return effect.ChangeType == EffectChangeType.DELTA_ADD
                            ? SkillMetaType.Buff
                            : SkillMetaType.Debuff;
                    }
                }
                
            }

            // Reached when MetaType is already set, when there are no effects, or when no effect
            // matched. In the last two cases the result is KNotPresent.
            return entity.MetaType;
        }
    }
}
