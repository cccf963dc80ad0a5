/*
 * Fills the panel shown when a player enters a league: localized titles, league artwork, up to
 * four preview cards of abilities the league unlocks, and a bar for the player's battle experience
 * toward the next threshold. Render does all the drawing in one pass. The continue click is only
 * forwarded through ActionReceiver for the owner to handle.
 */
using UnityEngine;
using TelsaFen.MeldaVel.Protocol.Abilities;
using TelsaFen.MeldaVel.Protocol.Meta;
using TelsaFen.MeldaVel.Client.Scenes.Abilities.Views;
using TelsaFen.MeldaVel.Protocol.Players;
using TelsaFen.MeldaVel.Client.Util;
using System.Linq;
using TelsaFen.MeldaVel.Client.Models;
using UniRx;
using NGettext;
using System;
using UnityEngine.UI;

namespace TelsaFen.MeldaVel.Client.Scenes.Main
{
	public class LeagueUnlockLayerBehaviour : MonoBehaviour
	{
		[SerializeField] Image backgroudImage;
		[SerializeField] Image leagueImage;
		[SerializeField] Text titleText;
		[SerializeField] Text leagueTitleText;
		[SerializeField] Text cardsNoticeText;

		[SerializeField] Slider progressSlider;
		[SerializeField] Text progressText;

		[SerializeField] GameObject cardsLayout;
		[SerializeField] Button continueButton;

		readonly ISubject<Unit> onActionReceiver = new Subject<Unit> ();

		public void Render(PlayerEntity player, LeagueEntity entity)
		{
			var messages = Messages.UnsafeInstance ();
			var catalog = messages.Catalog;
			var leagueId = entity.Id;

			this.titleText.text = catalog.GetString ("You have entered");
			this.leagueTitleText.text = Leagues.FetchTitleById (leagueId);

			this.cardsNoticeText.text = catalog.GetString ("Cards unlocked:");

			// Both sprites arrive through observables, so the images may change after Render has
			// returned.
			Leagues.FetchOverlayBgLeagueId (leagueId).Subscribe (s => this.backgroudImage.sprite = s);
			Leagues.FetchIconLeagueId (leagueId, true).Subscribe (s => this.leagueImage.sprite = s);

			RichTransform.ClearUnsafe (this.cardsLayout.transform);

			// Cards appear only for a non-default league with at least one ability.
			if (entity.AvailableAbilities != null && 
				!entity.AvailableAbilities.Abilities.IsNullOrEmpty() &&
				entity.Id != Leagues.DefaultLeagueId) {
				var list = entity.AvailableAbilities.Abilities;
				// At most four cards are built: six abilities give the first four, and three give
				// all three.
				var abilities = list.CountSafe() > 4
					? (from value in list.Take(4) select value)
					: (from value in list select value);

				foreach (var ability in abilities) {
					var card = CardViewBehaviour.NewInstance (ability, 
						CardViewBehaviour.PrefabType.LeaguePreview);

					// The parent is set keeping the world position, so scale and depth are reset
					// afterwards to put the card at unit size on the layout's plane.
					card.transform.SetParent(this.cardsLayout.transform, true);
					card.transform.localScale = Vector3.one;

					var x = card.transform.localPosition.x;
					var y = card.transform.localPosition.y;
					card.transform.localPosition = new Vector3 (x, y, 0f);
				}
			}

			this.RenderLeagueProgress (player.BattleExp);
		}

		public void OnInnerActionClickButton()
		{
			this.onActionReceiver.OnNext (Unit.Default);
		}

		public IObservable<Unit> ActionReceiver {
			get {
				return this.onActionReceiver;
			}
		}

		private void RenderLeagueProgress(BattleExpEntity entity)
		{
			if (entity.Nxt != null) {
				var start = entity.Current.BattleExp;
				var current = entity.Points;
				var end = entity.Nxt.BattleExp;

				// Progress is measured from the current threshold. Start 100, points 160 and next
				// 200 give a slider of 60/100 = 0.6, while the label shows the absolute "160/200".
				var all = (float)(end - start);
				var cur = (float)(current - start);

				this.progressText.text = current + "/" + end;
				this.progressSlider.value = cur / all;
			} else {
				// With no next threshold, the bar is full and only the points are shown.
				this.progressText.text = entity.Points.ToString ();
				this.progressSlider.value = 1f;
			}
		}
	}
}
