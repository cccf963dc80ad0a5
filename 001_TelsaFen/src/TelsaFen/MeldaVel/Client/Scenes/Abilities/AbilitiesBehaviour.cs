/*
 * Drives the abilities scene: on start it picks one of three layers, fetches the player together
 * with that layer's data from the server, and renders whichever layer the response belongs to
 * while hiding the other two. The root layer doubles as the progress and error surface for every
 * request. Its Retry and Cancel alert buttons are wired back here to reload the root view or to
 * return to the main scene. Scene arguments set by the caller decide the first view and are
 * cleared once read.
 */
using System;
using TelsaFen.MeldaVel.Client.Net.Http;
using TelsaFen.MeldaVel.Client.Scenes.Main;
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Protocol.Abilities;
using TelsaFen.MeldaVel.Protocol.Meta;
using TelsaFen.MeldaVel.Protocol.Players;
using NGettext;
using UniRx;
using UnityEngine;
using TelsaFen.MeldaVel.Client.Models;

namespace TelsaFen.MeldaVel.Client.Scenes.Abilities
{
    public class AbilitiesBehaviour : BaseBehaviour
    {
        /// <summary>
        /// Only the presence of this key in the boolean scene arguments matters, not its value;
        /// when present, the leagues view opens instead of the root view.
        /// </summary>
        public const string LeaguesRanksViewModeKey = "__mf_leagues_ranks_view_mode_key";

        [SerializeField]
        private RootLayerBehaviour rootLayer;

        [SerializeField]
        private LeaguesLayerBehaviour leaguesLayer;

        [SerializeField]
        private CollectionRanksLayerBehaviour collectionRanksLayer;

        private void OnEnable()
        {
            Initialize();
        }

        private void Start()
        {
            // Subscribed once; the root layer's alert buttons feed back into a reload or a return
            // to the main scene.
            rootLayer.RetryReceiver.Subscribe(unit => Refresh());
            rootLayer.CancelReceiver.Subscribe(unit => OnBackButtonClick());

            if (Args.BoolArgs.ContainsKeySafe(LeaguesRanksViewModeKey))
            {
                RefreshLeaguesRanks();
            }
            else
            {
                Refresh();
            }
            // Cleared only after the key has been checked, so the choice above still sees it.
            Args.Clear();
        }

        private void Refresh()
        {
            rootLayer.RenderProgress();

            var getPlayer = Execute<PlayerEntity>(new GetSelfRequest());
            var getAbilities = Execute<AbilitiesListEntity>(new GetSelfAbilitiesRequest());

            // Zip pairs the player response with the abilities response, so rendering waits until
            // both requests succeed; if either fails, HandleException receives the error instead
            // and nothing is rendered.
            Observable.Zip(getPlayer, getAbilities, (p, a) => new { p, a })
                .Subscribe(r =>
                {
                    GameObjects.Active(rootLayer.gameObject);
                    // Exactly one content layer stays active, and the other two are hidden every
                    // time a view is rendered.
                    GameObjects.NotActive(leaguesLayer.gameObject, collectionRanksLayer.gameObject);

                    rootLayer.Render(r.p, r.a);
                }, HandleException);
        }

        private void RefreshLeaguesRanks()
        {
            rootLayer.RenderProgress();

            var getPlayer = Execute<PlayerEntity>(new GetSelfRequest());
            var getLeagues = Execute<LeaguesListEntity>(new GetLeaguesRequest());

            Observable.Zip(getPlayer, getLeagues, (p, l) => new { p, l })
                .Subscribe(r =>
                {
                    GameObjects.Active(leaguesLayer.gameObject);
                    GameObjects.NotActive(rootLayer.gameObject, collectionRanksLayer.gameObject);

                    leaguesLayer.Render(r.p, r.l);
                }, HandleException);
        }

        private void RefreshCollectionRanks()
        {
            rootLayer.RenderProgress();

            var getPlayer = Execute<PlayerEntity>(new GetSelfRequest());
            var getCollection = Execute<CollectionListEntity>(new GetCollectionProgressRequest());

            Observable.Zip(getPlayer, getCollection, (p, l) => new { p, l })
                .Subscribe(r =>
                {
                    GameObjects.Active(collectionRanksLayer.gameObject);
                    GameObjects.NotActive(rootLayer.gameObject, leaguesLayer.gameObject);

                    collectionRanksLayer.Render(r.p, r.l);
                }, HandleException);
        }

        /// <summary>
        /// Turns any request error into a localized message and shows it in the root layer's alert,
        /// whose Retry reloads the root view through Refresh whichever view was requested.
        /// </summary>
        private void HandleException(Exception ex)
        {
            var message = Net.Http.HttpException.DefaultMessage(ex, Catalog);
            rootLayer.RenderError(message);
        }

        public void OnBackButtonClick()
        {
            AudioPlayer.Instance.PlayPreloaded(Sounds.ButtonClick);
            // Clears the scene arguments before leaving, so the main scene does not receive the
            // leagues key.
            Args.Clear();
            LoadScene(typeof(MainBehaviour));
        }

        public void OnCollectionRanksButtonClick()
        {
            RefreshCollectionRanks();
        }
    }
}
