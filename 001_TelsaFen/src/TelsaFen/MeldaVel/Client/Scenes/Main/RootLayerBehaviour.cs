/*
 * Drives the main screen through three states: a loading state, an error alert with a retry
 * button, and the full profile view built from player, creature and creature-type data. Render
 * stores the creature lists that the view-pager callback reads later, fills the resource and
 * league widgets, then selects page 0. Retries come out through RetryReceiver so the caller can
 * reload and call Render again. The bottom banner ad is created once and kept until DestroyBanner
 * or OnDestroy releases it.
 */
using NGettext;
using System;
using System.Collections.Generic;
using System.Linq;
using GoogleMobileAds.Api;
using TelsaFen.MeldaVel.Client.Models;
using TelsaFen.MeldaVel.Client.Scenes.Creatures.Views;
using TelsaFen.MeldaVel.Client.Settings;
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Protocol.Creatures;
using TelsaFen.MeldaVel.Protocol.Meta;
using TelsaFen.MeldaVel.Protocol.Players;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace TelsaFen.MeldaVel.Client.Scenes.Main

{
	public class RootLayerBehaviour : MonoBehaviour
	{
		[SerializeField] private Canvas layerCanvas;

		[SerializeField] private GameObject infProgressLayer;

		[SerializeField] private GameObject resource1Layout;
		[SerializeField] private GameObject resource2Layout;
		[SerializeField] private Text resource1Text;
		[SerializeField] private Text resource2Text;

		[SerializeField] private GameObject profileLayout;
		[SerializeField] private Text progressBarText;
		[SerializeField] private Slider progressBarSlider;
		[SerializeField] private Text playerDisplayNameText;
		[SerializeField] private Text playerLeagueNameText;
		[SerializeField] private Button leagueRankButton;
		[SerializeField] private Image leagueRankIconImage;
		[SerializeField] private Text collectionRankText;

		[SerializeField] private GameObject descriptionLayout;
		[SerializeField] private Text descriptionSubText;
		[SerializeField] private Text descriptionNoticeText;

		[SerializeField] private GameObject panelLayout;
		[SerializeField] private Button battleButton;
		[SerializeField] private Button editCreatureButton;
		[SerializeField] private Button mapButton;
		[SerializeField] private Text rechargeResource2Text;

		[SerializeField] private ViewPagerBehaviour viewPagerLayout;

		[SerializeField] private Button notificationButton;
		[SerializeField] private Button leaderboardButton;
		[SerializeField] private Button settingsButton;
		[SerializeField] private Button shopButton;

		private readonly ISubject<Unit> retrySubject = new Subject<Unit>();

		private GameObject currentAlertLayer;
		/// <summary>
		/// Kept from the last Render so OnViewPagerPositionChange can look up owned creatures and
		/// unlock costs when the page changes.
		/// </summary>
		private CreaturesListEntity currentCreatures;
		private CreaturesTypesListEntity currentCreaturesTypes;
		private BannerView currentBannerView;

		private void Start()
		{
			ICatalog catalog = Messages.UnsafeInstance().Catalog;
			descriptionNoticeText.text = catalog.GetString("Swipe To Switch Sides");

			shopButton.SetText(catalog.GetString("Shop"));
			notificationButton.SetText(catalog.GetString("Notifications"));
			leaderboardButton.SetText(catalog.GetString("Leaderboard"));
			settingsButton.SetText(catalog.GetString("Settings"));

			// Swipes reach the handler through this subscription, while Render calls the handler
			// directly for page 0.
			viewPagerLayout.OnChangeReceiver.Subscribe(OnViewPagerPositionChange);
		}

		private void OnDestroy()
		{
			if (null != currentBannerView)
			{
				currentBannerView.Destroy();
				currentBannerView = null;
			}
		}

		public void Render(PlayerEntity player, CreaturesListEntity creatures, CreaturesTypesListEntity types)
		{
			// Called on every Render, but RequestDefaultBanner builds a banner only when none
			// exists, so repeated renders keep a single banner.
			RequestDefaultBanner();

			// Stored before the null-player check, so the pager callback sees the latest lists
			// even when Render ends on the error path.
			currentCreatures = creatures;
			currentCreaturesTypes = types;

			StorageImpl storage = StorageImpl.Instance;
			ICatalog catalog = Messages.UnsafeInstance().Catalog;
			if (null == player)
			{
				RenderError(catalog.GetString("Can't load player profile"));
				return;
			}

			infProgressLayer.NotActive();
			GameObjects.Active(resource1Layout, resource2Layout, profileLayout);
			descriptionLayout.Active();
			panelLayout.Active();
			viewPagerLayout.gameObject.Active();

			string playerDisplayName = string.IsNullOrEmpty(player.DisplayName) ? catalog.GetString("Unknown") : player.DisplayName;

			resource1Text.text = player.Resource1.ToString();
			resource2Text.text = player.Resource2.ToString();
			playerDisplayNameText.text = playerDisplayName;
			playerLeagueNameText.text = Leagues.FetchTitleById(player.BattleExp.Current.LeagueId);

			collectionRankText.text = player.Rank.Current.RankId.ToString();

			RenderLeagueProgress(player.BattleExp);
			RenderCreaturesViewPager();
			// Calling the handler for index 0 here loads the first creature slot and its
			// description without waiting for a swipe.
			OnViewPagerPositionChange(0);
			RefreshBattleButtonTitle();

			// The icon comes from the stored last league rank, not from the player's current
			// league. Null sprites are filtered out, so the image keeps its old sprite until a
			// real one arrives.
			Leagues.FetchIconLeagueId(storage.LastLeagueRankId, false)
				.Where(s => s != null)
				.Subscribe(s =>
				{
					leagueRankIconImage.sprite = s;
				});
		}

		public void RenderError(string message)
		{
			infProgressLayer.NotActive();
			descriptionLayout.NotActive();
			resource1Layout.NotActive();
			resource2Layout.NotActive();
			profileLayout.NotActive();
			viewPagerLayout.gameObject.NotActive();
			panelLayout.NotActive();

			ICatalog catalog = Messages.UnsafeInstance().Catalog;
			Dictionary<string, Action> actions = new Dictionary<string, Action>
			{
				{catalog.GetString("Retry"), OnAlertRetryClick}
			};
			currentAlertLayer = AlertLayerBehaviour.NewInstance();
			AlertLayerBehaviour.ApplyText(currentAlertLayer, message);
			AlertLayerBehaviour.ApplyActions(currentAlertLayer, actions);
		}

		public void RenderProgress()
		{
			infProgressLayer.Active();
			descriptionLayout.NotActive();
			resource1Layout.NotActive();
			resource2Layout.NotActive();
			profileLayout.NotActive();
			viewPagerLayout.gameObject.NotActive();
			panelLayout.NotActive();
		}

		public void CanvasActive(bool isActive)
		{
			if (isActive)
			{
				layerCanvas.gameObject.Active();
			}
			else
			{
				layerCanvas.gameObject.NotActive();
			}
		}

		private void OnAlertRetryClick()
		{
			// The alert is removed before RetryReceiver is signalled, so a reload that ends in
			// another RenderError builds a fresh alert.
			if (null != currentAlertLayer)
			{
				Destroy(currentAlertLayer);
				retrySubject.OnNext(Unit.Default);
			}
		}

		public IObservable<Unit> RetryReceiver
		{
			get { return retrySubject; }
		}

		public bool ShouldRechargeEnergy { get { return false;}}

		private void RenderLeagueProgress(BattleExpEntity entity)
		{
			// When there is a next threshold, the bar shows progress within the current league
			// band. For Current.BattleExp 100, Points 150 and Nxt.BattleExp 200: overall is 100,
			// current is 50, the text reads "150/200" and the slider is 0.5.
			if (null != entity.Nxt)
			{
				int lvl = entity.Current.BattleExp;
				int exp = entity.Points;
				int nxt = entity.Nxt.BattleExp;

				float overall = nxt - lvl;
				float current = exp - lvl;

				progressBarText.text = exp + "/" + nxt;
				progressBarSlider.value = current/overall;
				return;
			}

			// With no next threshold, only the points are shown and the bar is full.
			progressBarText.text = entity.Points.ToString();
			progressBarSlider.value = 1.0f;
		}

		private void RenderCreaturesViewPager()
		{
			// Creates two empty pages. OnViewPagerPositionChange maps page index to creature type
			// id as index + 1, so pages 0 and 1 stand for types 1 and 2.
			viewPagerLayout.Empty(2);
		}

		private void OnViewPagerPositionChange(int index)
		{
			int typeId = index + 1;
			// A page's model is fetched and instantiated only while that page is still empty, so
			// revisiting a page reuses the model already there.
			if (viewPagerLayout.IsEmptyAt(index))
			{
				Models.Creatures
					.FetchCreatureModelById(typeId)
					.Subscribe(r =>
					{
						viewPagerLayout.Replace(index, Instantiate(r));
					});
			}

			// If the player owns a creature of this type, it becomes the stored last selection;
			// otherwise the type's Resource2 cost is shown. First throws if currentCreaturesTypes
			// has no entry for the type id.
			if (HasCreature(typeId, currentCreatures))
			{
				CreatureEntity creature = currentCreatures.Creatures.First(c => c.TypeId == typeId);
				StorageImpl settings = StorageImpl.Instance;
				settings.LastSelectedCreatureId = creature.Id;
			}
			else
			{
				int cost = currentCreaturesTypes.CreaturesTypes.First(c => c.TypeId == typeId).Resource2Cost;
				rechargeResource2Text.text = cost.ToString();
			}

			descriptionSubText.text = Models.Creatures.FetchNameByTypeId(typeId);
		}

		private bool HasCreature(int typeId, CreaturesListEntity entity)
		{
			// IsNullOrEmpty is checked first, so Exists runs only on a non-empty list.
			return
				entity.Creatures.IsNullOrEmpty() == false
				&& entity.Creatures.Exists(c => c.TypeId == typeId);
		}

		public void RequestDefaultBanner()
		{
			if (null == currentBannerView)
			{
				// The banner sits at the bottom with the standard banner size, and its load events
				// are only logged.
				currentBannerView = new BannerView("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX", AdSize.Banner, AdPosition.Bottom);
				AdRequest request = new AdRequest.Builder().AddTestDevice("TEST_DEVICE_ID").Build();
				currentBannerView.OnAdFailedToLoad += (sender, e) =>
				{
					Debug.Log("Ads-Filed: " + e);
				};
				currentBannerView.OnAdLoaded += (sender, e) =>
				{
					Debug.Log("Ads-Loaded: " + e);
				};
				currentBannerView.OnAdClosed += (sender, e) =>
				{
					Debug.Log("Ads-Closed: " + e);
				};
				currentBannerView.LoadAd(request);
			}
		}

		public void DestroyBanner()
		{
			if (null != currentBannerView)
			{
				currentBannerView.Destroy();
				currentBannerView = null;
			}
		}

		public void RefreshBattleButtonTitle()
		{
			StorageImpl storage = StorageImpl.Instance;
			// The label depends on storage.ShouldWatchAds and is recomputed only when this method
			// runs.
			battleButton.SetText(storage.ShouldWatchAds ? "Ads" : "Debate");
		}
	}
}
