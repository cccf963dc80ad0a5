using System;
using TelsaFen.MeldaVel.Client.Util;
using UnityEngine;
using UniRx;

namespace TelsaFen.MeldaVel.Client.Models
{
    /// <summary>
    /// Maps creature type ids to localised names and to Resources paths; every loader formats the
    /// type id straight into its path and emits null when nothing is there.
    /// </summary>
    public static class Creatures
    {
        private const string ModelPathFmt = "Characters/{0}/{0}";
        private const string BattleIconFmt = "Ui/Scenes/Arena/Icons/Creature{0}";
        private const string VillainBattleIconFmt = "Ui/Scenes/Arena/Icons/VillainCreature{0}";
        private const string PinTextureFmt = "Ui/Scenes/Map/Pins/Creature{0}";
        private const string OtherPinTextureFmt = "Ui/Scenes/Map/Pins/OtherCreature{0}";

        public static string FetchNameByTypeId(int typeId)
        {
            return Messages.UnsafeInstance().Catalog.GetString("Creature {0}", typeId);
        }

        public static IObservable<GameObject> FetchCreatureModelById(int typeId)
        {
            return Load<GameObject>(string.Format(ModelPathFmt, typeId));
        }

        /// <summary>
        /// The villain's icon is drawn for the other side of the arena.
        /// </summary>
        public static IObservable<Sprite> FetchBattleIconForTypeId(int typeId, bool isVillain = false)
        {
            return Load<Sprite>(string.Format(isVillain ? VillainBattleIconFmt : BattleIconFmt, typeId));
        }

        /// <summary>
        /// isOther gives the pin style of other players on the map.
        /// </summary>
        public static IObservable<Texture2D> FetchPinTextureForTypeId(int typeId, bool isOther = false)
        {
            return Load<Texture2D>(string.Format(isOther ? OtherPinTextureFmt : PinTextureFmt, typeId));
        }

        private static IObservable<T> Load<T>(string path) where T : UnityEngine.Object
        {
            return Resources.LoadAsync<T>(path).AsObservable().Select(r => (r as ResourceRequest).asset as T);
        }
    }
}
