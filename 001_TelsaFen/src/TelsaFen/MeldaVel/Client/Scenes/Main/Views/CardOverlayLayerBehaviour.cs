/*
 * Shows the starter pack's ability card. Render fills the card icon and the type ribbon
 * asynchronously, and a click on the action button is passed through ActionReceiver to the owning
 * layer.
 */
using NGettext;
using System;
using TelsaFen.MeldaVel.Client.Models;
using TelsaFen.MeldaVel.Client.Models.Entities;
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Protocol.Abilities;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace TelsaFen.MeldaVel.Client.Scenes.Main.Views
{
	public class CardOverlayLayerBehaviour : MonoBehaviour
	{
		[SerializeField] private Text noticeText;
		[SerializeField] private Button actionButton;
		[SerializeField] private Transform contentHolder;
		[SerializeField] private Image cardIconImage;
		[SerializeField] private Image cardTypeImage;

		private readonly ISubject<Unit> onActionReceiver = new Subject<Unit>();

		private void Start()
		{
			ICatalog catalog = Messages.UnsafeInstance().Catalog;
			noticeText.text = catalog.GetString("...and unique card for it!");
			actionButton.SetText("Ok");
		}

		public void Render(AbilityEntity ability)
		{
			// The ribbon depends on the meta type derived from the spec's root skill, while the
			// icon is looked up by the ability's TypeId.
			var skill = ability.Spec.Root;

			// Each sprite is set when its observable emits, so the images can update after Render
			// returns.
			Models.Abilities.LoadIcon(ability.TypeId)
				.Subscribe(s =>
				{
					cardIconImage.sprite = s;
				});


			Models.Abilities.LoadMetaTypeRibbon(RichSkillEntity.LocalMetaType(skill))
				.Subscribe(s =>
				{
					cardTypeImage.sprite = s;
				});
		}

		public IObservable<Unit> ActionReceiver
		{
			get { return onActionReceiver; }
		}

		public void OnInnerActionButtonClick()
		{
			onActionReceiver.OnNext(Unit.Default);
		}
	}
}
