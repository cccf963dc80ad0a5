/*
 * Turns skill data into card labels and art. Cast time becomes a Speed bucket, and speed or meta
 * type becomes localised text through an ICatalog. Skill id, speed or meta type becomes a
 * Resources path that Load fetches asynchronously. All the meta-type art takes its colour name
 * from ColorOf, so one type's ribbon, background, shine and use effect all load from paths ending
 * in the same colour.
 */
using System;
using TelsaFen.MeldaVel.Protocol.Battle;
using NGettext;
using UnityEngine;
using UniRx;

namespace TelsaFen.MeldaVel.Client.Models
{
    /// <summary>
    /// Card art and texts of abilities: icons by skill id, and ribbons, backgrounds, shines and use
    /// effects by meta type, each in the meta type's colour. Loaders emit null when nothing is
    /// at the path.
    /// </summary>
    public static class Abilities
    {
        /// <summary>
        /// Listed from slowest to fastest; the member names are also the catalog message ids in
        /// SpeedTypeTitle and the file names in SpeedIconFmt.
        /// </summary>
        public enum Speed
        {
            Slow,
            Normal,
            Fast
        }

        private const string IconFmt = "Skills/Icons/{0}";
        private const string RibbonFmt = "Ui/Commons/Card/Big/Ribbon{0}";
        private const string SmallBackgroundFmt = "Ui/Commons/Card/Small/Background{0}";
        private const string MatchedShineFmt = "Ui/Commons/Card/Small/Shine{0}";
        private const string SpeedIconFmt = "Ui/Commons/Card/Speed/{0}";
        private const string RankBarPath = "Ui/Commons/Card/RankBar";
        private const string FullRankBarPath = "Ui/Commons/Card/RankBarFull";
        private const string UseEffectFmt = "Skills/UseEffects/{0}";

        /// <summary>
        /// Cast time in milliseconds: below 1000 is Fast, below 2000 is Normal, the rest Slow.
        /// </summary>
        public static Speed SpeedTypeForCastTime(int castTime)
        {
            // Boundaries fall into the slower bucket: 999 is Fast, 1000 and 1999 are Normal, 2000
            // is Slow; zero and negative times count as Fast.
            if (castTime < 1000)
            {
                return Speed.Fast;
            }

            return castTime < 2000 ? Speed.Normal : Speed.Slow;
        }

        public static string SpeedTypeTitle(Speed speed, ICatalog catalog)
        {
            // The enum name itself is the message id, so renaming a Speed member needs a matching
            // catalog entry and speed icon.
            return catalog.GetString(speed.ToString());
        }

        public static string TypeTextForType(SkillMetaType type, ICatalog catalog)
        {
            switch (type)
            {
                case SkillMetaType.Attack:
                    return catalog.GetString("Attack");
                case SkillMetaType.Buff:
                    return catalog.GetString("Buff");
                case SkillMetaType.Debuff:
                    return catalog.GetString("Debuff");
                case SkillMetaType.Heal:
                    return catalog.GetString("Heal");
                default:
                    // Any SkillMetaType value other than the four listed shows the Unknown text.
                    return catalog.GetString("Unknown");
            }
        }

        public static IObservable<Sprite> LoadIcon(int skillId)
        {
            return Load<Sprite>(string.Format(IconFmt, skillId));
        }

        public static IObservable<Sprite> LoadSpeedIcon(Speed speed)
        {
            // Formatting an enum writes its name, e.g. Speed.Fast gives
            // Ui/Commons/Card/Speed/Fast.
            return Load<Sprite>(string.Format(SpeedIconFmt, speed));
        }

        public static IObservable<Sprite> LoadRankBarSprite(bool isFull)
        {
            return Load<Sprite>(isFull ? FullRankBarPath : RankBarPath);
        }

        public static IObservable<Sprite> LoadMetaTypeRibbon(SkillMetaType type)
        {
            // E.g. Heal gives Ui/Commons/Card/Big/RibbonOrange.
            return Load<Sprite>(string.Format(RibbonFmt, ColorOf(type)));
        }

        public static IObservable<Sprite> LoadSmallBackgroundForType(SkillMetaType type)
        {
            return Load<Sprite>(string.Format(SmallBackgroundFmt, ColorOf(type)));
        }

        public static IObservable<Sprite> LoadMatchedShineForType(SkillMetaType type)
        {
            return Load<Sprite>(string.Format(MatchedShineFmt, ColorOf(type)));
        }

        public static IObservable<GameObject> FetchSkillUseEffectPrefabForMetaType(SkillMetaType type)
        {
            // Loads a GameObject prefab rather than a sprite; an unmapped type falls back to the
            // Purple effect like the other art.
            return Load<GameObject>(string.Format(UseEffectFmt, ColorOf(type)));
        }

        /// <summary>
        /// The ribbon colours of the reward cards: Attack red, Buff green, Debuff blue, Heal
        /// orange, anything else purple.
        /// </summary>
        private static string ColorOf(SkillMetaType type)
        {
            switch (type)
            {
                case SkillMetaType.Attack:
                    return "Red";
                case SkillMetaType.Buff:
                    return "Green";
                case SkillMetaType.Debuff:
                    return "Blue";
                case SkillMetaType.Heal:
                    return "Orange";
                default:
                    return "Purple";
            }
        }

        private static IObservable<T> Load<T>(string path) where T : UnityEngine.Object
        {
            // AsObservable emits the finished load request, and the cast to ResourceRequest
            // exposes its asset. The as T cast turns both a missing path and an asset of another
            // type into null instead of an error.
            return Resources.LoadAsync<T>(path).AsObservable().Select(r => (r as ResourceRequest).asset as T);
        }
    }
}
