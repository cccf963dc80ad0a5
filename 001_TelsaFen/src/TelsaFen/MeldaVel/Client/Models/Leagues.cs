/*
 * Maps numeric league ids to localized titles and to Unity Resources paths for each league's arena
 * prefab, screen prefab, cell background, small or big icon and overlay background. Each Fetch
 * method formats the id into a path, starts Resources.LoadAsync and exposes the loaded asset
 * through a UniRx observable, cast with `as` to the expected type. A missing asset, or one of
 * another type, comes through as null.
 */
using System;
using TelsaFen.MeldaVel.Client.Util;
using NGettext;
using UnityEngine;
using UniRx;

namespace TelsaFen.MeldaVel.Client.Models
{
    public static class Leagues
    {
        public const string LeagueArenaDefaultName = "Arena";
        public const int AugnemtedLayerId = 0;
        public const int DefaultLeagueId = 1;

        /// <summary>
        /// Each {0} takes the league id; for example, id 3 gives "Leagues/Prefabs/3".
        /// </summary>
        private const string LeagueArenasFolder = "Leagues/Prefabs/{0}";
        private const string LeagueBgFmt = "Ui/Leagues/CellBg{0}";
        private const string LeagueOverlayBgFmt = "Ui/Scenes/Main/LeagueEntrance/BgId{0}";
        private const string LeagueIconFmt = "Ui/Leagues/Icon{0}";
        private const string LeagueBigIconFmt = "Ui/Scenes/Main/LeagueEntrance/IconId{0}";

        private const string LeagueScreensFolder = "Ui/Prefabs/LeagueScreens/{0}";

        public static string FetchTitleById(int id)
        {
            // GetString returns the catalog's translation of each English text, or the text itself
            // when no translation exists.
            ICatalog catalog = Messages.UnsafeInstance().Catalog;
            switch (id)
            {
                case 1:
                    return catalog.GetString("League Of Forest");
                case 2:
                    return catalog.GetString("League Of Frost");
                case 3:
                    return catalog.GetString("League Of Fire");
                case 4:
                    return catalog.GetString("League Of Sands");
                // Ids outside 1 to 4, such as 0, get the unknown title.
                default:
                    return catalog.GetString("Unknown League");
            }
        } 

        public static IObservable<GameObject> FetchArenaPrefabForLeagueId(int leagueId)
        {
            string path = string.Format(LeagueArenasFolder, leagueId);
            // The first Select casts the emitted operation to ResourceRequest, and the second
            // takes its asset as a GameObject.
            return Resources.LoadAsync<GameObject>(path).AsObservable().Select(r => r as ResourceRequest).Select(r => r.asset as GameObject);
        }

        public static IObservable<GameObject> FetchScreenPrefabForLeagueId(int leagueId)
        {
            // Id 0 loads league 1's screen ("Ui/Prefabs/LeagueScreens/1"). No other Fetch method
            // remaps ids.
            string path = string.Format(LeagueScreensFolder, leagueId == 0 ? 1 : leagueId);
            return Resources.LoadAsync<GameObject>(path).AsObservable().Select(r => r as ResourceRequest).Select(r => r.asset as GameObject);
        }

        public static IObservable<Sprite> FetchCellBackgroundForLeagueId(int leagueId)
        {
            string path = string.Format(LeagueBgFmt, leagueId);
            return Resources.LoadAsync<Sprite>(path).AsObservable().Select(r => {
                ResourceRequest request = r as ResourceRequest;
                return request.asset as Sprite;
            }); 
        }

        public static IObservable<Sprite> FetchIconLeagueId(int leagueId, bool isBig = false)
        {
            // Id 2 gives "Ui/Scenes/Main/LeagueEntrance/IconId2" when isBig is true and
            // "Ui/Leagues/Icon2" otherwise.
            string path = isBig ? string.Format(LeagueBigIconFmt, leagueId) : string.Format(LeagueIconFmt, leagueId);
            return Resources.LoadAsync<Sprite>(path).AsObservable().Select(r => {
                ResourceRequest request = r as ResourceRequest;
                return request.asset as Sprite;
            });
        }

        public static IObservable<Sprite> FetchOverlayBgLeagueId(int leagueId)
        {
            string path = string.Format(LeagueOverlayBgFmt, leagueId);
            return Resources.LoadAsync<Sprite>(path).AsObservable().Select(r => {
                ResourceRequest request = r as ResourceRequest;
                return request.asset as Sprite;
            });
        }
    }
}
