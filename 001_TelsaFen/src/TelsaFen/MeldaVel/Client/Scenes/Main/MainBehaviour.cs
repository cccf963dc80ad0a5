/*
 * Runs the main menu scene. Player, creature list and creature types come from Args left by the
 * scene that loaded this one when all three keys are present; otherwise Refresh fetches them from
 * the server. Both paths cache them in fields and hand them to rootLayer.Render. Click handlers
 * play a sound, put what the next scene needs into Args and call LoadScene. Several of them read
 * the cached fields, so they depend on a render having happened. Server failures reach
 * rootLayer.RenderError through HandleException.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using TelsaFen.MeldaVel.Client.Scenes.Loading;
using TelsaFen.MeldaVel.Client.Net.Http;
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Protocol;
using TelsaFen.MeldaVel.Protocol.Creatures;
using UnityEngine;
using UnityEngine.SceneManagement;
using UniRx;
using TelsaFen.MeldaVel.Protocol.Meta;
using TelsaFen.MeldaVel.Protocol.Players;
using TelsaFen.MeldaVel.Protocol.Queue;
using TelsaFen.MeldaVel.Protocol.Purchases;
using GoogleMobileAds.Api;
using TelsaFen.MeldaVel.Client.Scenes.Abilities;
using TelsaFen.MeldaVel.Client.Scenes.Creatures;
using TelsaFen.MeldaVel.Client.Scenes.Abilities.Views;
using TelsaFen.MeldaVel.Client.Scenes.Creatures.Views;
using TelsaFen.MeldaVel.Client.Scenes.Settings;
using TelsaFen.MeldaVel.Client.Scenes.Top;
using TelsaFen.MeldaVel.Client.Models;

namespace TelsaFen.MeldaVel.Client.Scenes.Main
{
	public class MainBehaviour : BaseBehaviour
	{
		/// <summary>
		/// Keys shared with other scenes through Args; ShowStarterAlertArgsKey goes in BoolArgs,
		/// the others in ObjectArgs.
		/// </summary>
		public const string PlayerEntityArgsKey = "__mf_player_entity_key";
		public const string CreaturesEntityArgsKey = "__mf_creatures_entity_key";
		public const string CreaturesTypesArgsKey = "__mf_cretures_types_key";
		public const string ShowStarterAlertArgsKey = "__mf_show_starter_alert_key";
		public const string StarterBoxContentsArgsKey = "__mf_starter_box_contents_key";

		[SerializeField] RootLayerBehaviour rootLayer;
		[SerializeField] Transform creatureHolderLayout;
		[SerializeField] AboutUsLayerBehaviour aboutLayer;
		[SerializeField] GameObject disclaimerLayer;
		[SerializeField] StartLayerBehaviour startLayer;
		[SerializeField] AudioClip clip;

		/// <summary>
		/// Null until Start takes them from Args or a Refresh completes; click handlers read them.
		/// </summary>
		PlayerEntity currentPlayer;
		CreaturesListEntity currentCreatures;
		CreaturesTypesListEntity currentCreaturesTypes;

		private void OnEnable()
		{
			// Unity calls OnEnable before Start, so Initialize has run by the time Start
			// subscribes and sends requests; it runs again on each re-enable.
			Initialize ();
		}

		private void Start()
		{
			// Both the retry action and leaving the about screen reload player and creature data
			// from the server; subscribed once.
			this.rootLayer.RetryReceiver.Subscribe (unit => Refresh ());
			this.aboutLayer.BackReceiver.Subscribe (unit => Refresh ());

			AudioPlayer.Instance.PlayLoop (this.clip);
			// The disclaimer stays up on every launch until OnDisclaimerTap stores the flag.
			this.disclaimerLayer.SetActive (!Storage.DisclaimerComplete);

			// A new guest sees what its starter box held before the menu.
			var isShowStarter = Args.BoolArgs.ContainsKeySafe (ShowStarterAlertArgsKey);
			this.startLayer.gameObject.SetActive (isShowStarter);
			if (isShowStarter) {
				// The starter contents must be in ObjectArgs whenever the bool key is set, or the
				// lookup throws.
				this.startLayer.Render ((StarterBoxEntity)Args.ObjectArgs [StarterBoxContentsArgsKey]);
				this.startLayer.CloseReceiver.Subscribe (unit => this.startLayer.gameObject.SetActive (false));
			}

			// If any one of the three is missing, all three are fetched again.
			if(Args.ObjectArgs.ContainsKeySafe (PlayerEntityArgsKey) &&
				Args.ObjectArgs.ContainsKeySafe (CreaturesEntityArgsKey) &&
				Args.ObjectArgs.ContainsKeySafe (CreaturesTypesArgsKey)) {
				this.currentPlayer = (PlayerEntity)Args.ObjectArgs [PlayerEntityArgsKey];
				this.currentCreatures = (CreaturesListEntity)Args.ObjectArgs [CreaturesEntityArgsKey];
				this.currentCreaturesTypes = (CreaturesTypesListEntity)Args.ObjectArgs [CreaturesTypesArgsKey];

				// Args is cleared only after every value it needs, including the starter box
				// above, has been read.
				Args.Clear ();
				this.rootLayer.Render (currentPlayer, currentCreatures, currentCreaturesTypes);
			}else{
				Refresh ();
			}
		}

		public void OnDisclaimerTap()
		{
			this.disclaimerLayer.SetActive (false);
			Storage.DisclaimerComplete = true;
		}

		public void OnAboutClick()
		{
			// The banner is destroyed before the about panel covers the menu; OnLeaderBoardClick
			// and the direct battle path do the same before leaving.
			if (null != this.rootLayer) {
				this.rootLayer.DestroyBanner ();
			}
			AudioPlayer.Instance.PlayPreloaded(Sounds.ButtonClick);
			this.aboutLayer.Render ();
		}

		public void OnLeaguesClick()
		{
			AudioPlayer.Instance.PlayPreloaded(Sounds.ButtonClick);
			Args.BoolArgs = Args.BoolArgs.PutSafe (AbilitiesBehaviour.LeaguesRanksViewModeKey, true);
			LoadScene (typeof(AbilitiesBehaviour));
		}

		public void OnSettingsClick()
		{
			AudioPlayer.Instance.PlayPreloaded(Sounds.ButtonClick);
			Args.ObjectArgs = Args.ObjectArgs.PutSafe (SettingsBehaviour.PlayerEntityArgsKey, currentPlayer);
			LoadScene (typeof(SettingsBehaviour));
		}

		public void OnCollectionClick()
		{
			AudioPlayer.Instance.PlayPreloaded(Sounds.ButtonClick);
			// First throws if no creature matches the stored id, so the cached list must contain
			// the last selected creature.
			var creature = this.currentCreatures.Creatures.First(c => c.Id == Storage.LastSelectedCreatureId);
			Args.BoolArgs = Args.BoolArgs.PutSafe (CreaturesBehaviour.OnlyEditModeArgsKey, true);
			Args.ObjectArgs = Args.ObjectArgs.PutSafe (CreaturesBehaviour.CreatureArgsKey, creature);
			Args.ObjectArgs = Args.ObjectArgs.PutSafe (CreaturesBehaviour.PlayerArgsKey, currentPlayer);
			LoadScene (typeof(CreaturesBehaviour));
		}

		public void OnBattleClick()
		{
			AudioPlayer.Instance.PlayPreloaded(Sounds.ButtonClick);
			// While the ad flag is set, a battle click only shows an interstitial. Once the ad
			// closes or fails, the flag is cleared, and the next click joins the queue.
			if (Storage.ShouldWatchAds){
				RequestDefaultBannerInt();
			} else {
				if (null != this.rootLayer) {
					this.rootLayer.DestroyBanner ();
				}
				var creature = this.currentCreatures.Creatures.First (c => c.Id == Storage.LastSelectedCreatureId);
				var abilitesSpotCount = creature.Spec.Root.MaxSkills;
				// All ability slots must be filled: with MaxSkills 4 and 3 active abilities, the
				// click does nothing.
				if(creature.ActiveAbilities.CountSafe() < abilitesSpotCount){
					return;
				}
				var enQueue = new EnqueueEntity ();
				enQueue.CreatureId = Storage.LastSelectedCreatureId;
				enQueue.Type = QueueType.Challenge;

				// ObjectArgs is replaced, not merged, so the loading scene receives only the queue
				// request.
				Args.ObjectArgs = new Dictionary<string, object> {
					{ LoadingBehaviour.QueueModeArgsKey, enQueue }
				};
				LoadScene (typeof(LoadingBehaviour));
			}
		}

		public void OnRechargeClick()
		{
			AudioPlayer.Instance.PlayPreloaded (Sounds.RechargeClick);
			var creatureId = Storage.LastSelectedCreatureId;
			this.Execute<LongIdEntity> (new PutRefreshEnergyRequest (creatureId), true)
				.Subscribe (
					(result) => {
						// A successful recharge reloads both player and creatures rather than
						// patching the cached values.
						Refresh();
					}, HandleException);
		}

		public void OnChangeCreatureClick()
		{
			AudioPlayer.Instance.PlayPreloaded(Sounds.ButtonClick);
			LoadScene (typeof(CreaturesBehaviour));
		}

		public void OnShopClick()
		{
			AudioPlayer.Instance.PlayPreloaded(Sounds.ButtonClick);
			LoadScene(typeof(Purchases.PurchasesBehaviour));
		}

		public void OnLeaderBoardClick ()
		{
			if (null != this.rootLayer) {
				this.rootLayer.DestroyBanner ();
			}
			AudioPlayer.Instance.PlayPreloaded(Sounds.ButtonClick);
			Args.ObjectArgs =  Args.ObjectArgs.PutSafe (PlayerEntityArgsKey, currentPlayer);
			LoadScene (typeof(TopBehaviour));
		}

		public void OnMapClick()
		{
			AudioPlayer.Instance.PlayPreloaded(Sounds.ButtonClick);
			// The map opens only while ShouldRechargeEnergy is false.
			if(this.rootLayer.ShouldRechargeEnergy){
			}else{
				LoadScene(typeof(Map.MapBehaviour));
			}
		}

		public void OnAbilitiesCollectionClick()
		{
			AudioPlayer.Instance.PlayPreloaded(Sounds.ButtonClick);
			LoadScene(typeof(AbilitiesBehaviour));
		}

		private void Refresh()
		{
			// Player and creatures are requested together, and Zip waits for both. Types are
			// requested only after that, and the layer renders once all three have arrived. A
			// failure at either stage goes to HandleException, and nothing is rendered.
			this.rootLayer.RenderProgress ();
			var getPlayer = this.Execute<PlayerEntity> (new GetSelfRequest (), true);
			var getCreatures = this.Execute<CreaturesListEntity>(new GetSelfCreaturesRequest(), true);
			Observable.Zip (getPlayer, getCreatures, (p, c) => new { p, c })
				.Subscribe((r) => {
					currentPlayer = r.p;
					currentCreatures = r.c;

					var types = Execute<CreaturesTypesListEntity>(new GetCreaturesTypesRequest(), true);
					types.Subscribe(tx => {
						currentCreaturesTypes = tx;
						this.rootLayer.Render(r.p, r.c, currentCreaturesTypes);
						Args.Clear();
					}, HandleException);
					
				}, HandleException);
		}
		private void HandleException(Exception ex)
		{
			// The exception becomes a localized message through Catalog.
			var textToken = HttpException.DefaultMessage (ex, Catalog);
			this.rootLayer.RenderError (textToken);
		}

		private void RequestDefaultBannerInt()
		{
			// A new interstitial is created on each call and shown as soon as it loads.
			InterstitialAd interstitial = new InterstitialAd("YOUR_AD_UNIT_ID");
			AdRequest request = new AdRequest.Builder().Build();
			interstitial.LoadAd(request);
			interstitial.OnAdLoaded += (object sender, EventArgs e) => {
				interstitial.Show();
			};
			interstitial.OnAdClosed += (object sender, EventArgs e) => {
				// Closing the ad and failing to load it both clear the ad flag, so a failed ad
				// never blocks play, and release the native ad.
				interstitial.Destroy();
				Storage.ShouldWatchAds = false;
				if(null != this.rootLayer){
					// The battle button title is refreshed so it reflects the cleared flag.
					this.rootLayer.RefreshBattleButtonTitle ();
				}
			};
			interstitial.OnAdFailedToLoad += (object sender, AdFailedToLoadEventArgs args) => {
				interstitial.Destroy();
				Storage.ShouldWatchAds = false;
				if(null != this.rootLayer){
					this.rootLayer.RefreshBattleButtonTitle ();
				}
			};

		}
	}
}
