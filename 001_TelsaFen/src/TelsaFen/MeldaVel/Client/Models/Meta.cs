/*
 * Loads chest assets by rank id from Unity Resources: a map pin texture from
 * "Chests/MapIcons/{id}" and a prefab from "Chests/Prefabs/{id}". Each method returns a UniRx
 * observable of the loaded asset, which is null when the asset is missing or of another type.
 */
using UnityEngine;
using UniRx;

namespace TelsaFen.MeldaVel.Client.Models
{
    public static class Meta
    {
        private const string ChestPinTexturePathFmt = "Chests/MapIcons/{0}";
        private const string ChestPrefabPathFmt = "Chests/Prefabs/{0}";

        public static IObservable<Texture2D> FetchChestPinTextureForRankId(int rankId)
        {
            string path = string.Format(ChestPinTexturePathFmt, rankId);
            return Resources.LoadAsync<Texture2D>(path).AsObservable().Select(r => r as ResourceRequest).Select(r => r.asset as Texture2D);
        }

        public static IObservable<GameObject> FetchChestPrefabForRankId(int rankId)
        {
            string path = string.Format(ChestPrefabPathFmt, rankId);
            return Resources.LoadAsync<GameObject>(path).AsObservable().Select(r => r as ResourceRequest).Select(r => r.asset as GameObject);
        }
    }
}
