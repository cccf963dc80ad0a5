/*
 * Builds and fills one leaderboard row from a resource prefab. NewInstance loads and clones the
 * prefab, and ApplyContent writes a player's position, name, league, rank and battle points into
 * the row's serialized UI fields. It then starts two asynchronous sprite loads, one for the place
 * badge and one for the country flag, which set their images whenever each load finishes.
 */
using System;
using TelsaFen.MeldaVel.Client.Models;
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Protocol.Players;
using NGettext;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace TelsaFen.MeldaVel.Client.Scenes.Top.Views
{
    public class TopCellViewBehaviour : MonoBehaviour
    {
        private const string PrefabPath = "Ui/Prefabs/LeaderboardElementPrefab";
        private const string FirstPlaceImagePath = "Ui/Scenes/Leaderboard/GoldPlace";
        private const string SecondPlaceImagePath = "Ui/Scenes/Leaderboard/SilverPlace";
        private const string ThirdPlaceImagePath = "Ui/Scenes/Leaderboard/BronzePlace";
        private const string DefaultPlaceImagePath = "Ui/Scenes/Leaderboard/Place";
        private const string FlagImageFmt = "Ui/Scenes/Leaderboard/Flags/{0}@3x";
        private const string DefaultCountryCode = "WW";

        [SerializeField]
        private Image selectionImage;

        [SerializeField]
        private Image numberOverlayImage;

        [SerializeField]
        private Text numberText;

        [SerializeField]
        private Image countryImage;

        [SerializeField]
        private Text displayNameText;

        [SerializeField]
        private Text leagueText;

        [SerializeField]
        private Text collectionRankText;

        [SerializeField]
        private Text battleExpText;

        /// <summary>
        /// Returns null when the prefab is missing from Resources or cannot be cast to a
        /// GameObject; callers must check for it.
        /// </summary>
        public static GameObject NewInstance(int position, PlayerEntity entity, bool isSelected)
        {
            if (Resources.Load(PrefabPath) is GameObject layout)
            {
                if (Instantiate(layout, Vector3.zero, Quaternion.identity) is GameObject clone)
                {
                    ApplyContent(clone, position, entity, isSelected);

                    return clone;
                }
            }

            return null;
        }

        /// <summary>
        /// Does nothing if the object lacks a TopCellViewBehaviour. The player and its BattleExp
        /// and Rank chains are dereferenced without checks, so a null anywhere in them throws.
        /// </summary>
        public static void ApplyContent(GameObject layout, int position, PlayerEntity player, bool isSelected)
        {
            var behaviour = layout.GetComponent<TopCellViewBehaviour>();
            if (null != behaviour)
            {
                if (isSelected)
                {
                    GameObjects.Active(behaviour.selectionImage.gameObject);
                }
                else
                {
                    GameObjects.NotActive(behaviour.selectionImage.gameObject);
                }

                var catalog = Messages.UnsafeInstance().Catalog;
                // An empty or null display name is replaced with the localized text for "Unknown".
                var playerName = string.IsNullOrEmpty(player.DisplayName) ? catalog.GetString("Unknown") : player.DisplayName;

                behaviour.numberText.text = position.ToString();
                behaviour.displayNameText.text = playerName;
                behaviour.leagueText.text = Leagues.FetchTitleById(player.BattleExp.Current.LeagueId);
                behaviour.collectionRankText.text = player.Rank.Current.RankId.ToString();
                behaviour.battleExpText.text = player.BattleExp.Points.ToString();

                // The two image loads run asynchronously, so the row is returned with its old
                // sprites and they are swapped in later.
                behaviour.LoadIconForPlace(position);

                behaviour.LoadCountryImage(player.CountryCode);
            }
        }

        /// <summary>
        /// Places 1, 2 and 3 get distinct badge sprites, while any other value, including 0 or a
        /// negative number, gets the default badge.
        /// </summary>
        public void LoadIconForPlace(int position)
        {
            var fileName = DefaultPlaceImagePath;

            if (position == 1)
            {
                fileName = FirstPlaceImagePath;
            }
            else if (position == 2)
            {
                fileName = SecondPlaceImagePath;
            }
            else if (position == 3)
            {
                fileName = ThirdPlaceImagePath;
            }

            // The Where filter drops null notifications. If the path has no Sprite, asset is null
            // and the image sprite is set to null.
            Resources.LoadAsync<Sprite>(fileName).AsObservable()
                .Where(r => null != r)
                .Subscribe(r => {
                    if (r is ResourceRequest request)
                    {
                        numberOverlayImage.sprite = request.asset as Sprite;
                    }
                });

        }

        public void LoadCountryImage(string countryCode)
        {
            // With a null or empty code the flag path is built from "WW"; a code such as "DE"
            // gives ".../Flags/DE@3x".
            var fileName = string.Format(FlagImageFmt, DefaultCountryCode);
            if (!string.IsNullOrEmpty(countryCode))
            {
                fileName = string.Format(FlagImageFmt, countryCode);
            }

            Resources.LoadAsync<Sprite>(fileName).AsObservable()
                .Where(r => null != r)
                .Subscribe(r => {
                    if (r is ResourceRequest request)
                    {
                        countryImage.sprite = request.asset as Sprite;
                    }
                });

        }
    }
}
