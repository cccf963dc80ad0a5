/*
 * Groups a skill's presentation assets: an icon, prefabs for the cast and apply effects and
 * sounds, and an animation trigger name.
 */
using UnityEngine;

namespace TelsaFen.MeldaVel.Client.Models
{
    public class SkillRender
    {
        public SkillRender() {}

        public Sprite Icon { get; set; }
        public GameObject ApplyFxPrefab { get; set; }
        public GameObject ApplySoundPrefab { get; set; }
        public GameObject CastFxPrefab { get; set; }
        public GameObject CastSoundPrefab { get; set; }

        public string AnimationTrigger { get; set; }
    }
}
