/*
 * Names the sound prefabs and loads one asynchronously from Resources by name. The result is a
 * UniRx observable of the GameObject, which is null if no prefab is found at that path.
 */
using System;
using UnityEngine;
using UniRx;

namespace TelsaFen.MeldaVel.Client.Models
{
    public static class Sounds
    {
        public const string ButtonClick = "ButtonClickSoundPrefab";
        public const string CardClick = "CardClickSoundPrefab";
        public const string ManaDecrease = "DecreaseManaSoundPrefab";
        public const string SwipeCard = "SwipeCardSoundPrefab";
        public const string RechargeClick = "RechargeClickSoundPrefab";
        public const string TakePhotoClick = "TakePhotoSoundPrefab";

        private const string SoundsFolderPath = "Sounds/{0}";

        public static IObservable<GameObject> PreloadSoundPrefab(string prefabPath)
        {
            // A name is placed under the Sounds folder; for example, ButtonClick gives
            // "Sounds/ButtonClickSoundPrefab". Any other string is formatted the same way.
            string path = string.Format(SoundsFolderPath, prefabPath);
            return Resources.LoadAsync<GameObject>(path).AsObservable().Select(r => r as ResourceRequest).Select(r => r.asset as GameObject);
        }
    }
}
