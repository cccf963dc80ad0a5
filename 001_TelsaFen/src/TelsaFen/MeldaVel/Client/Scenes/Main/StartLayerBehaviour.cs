/*
 * Runs a three-step starter-pack reveal: the chest, then the granted creature, then its ability
 * card, with one overlay visible at a time. Render stores the box and resets to the chest overlay.
 * Each overlay's action click advances to the next step, and the card's click emits on
 * CloseReceiver.
 */
using System;
using TelsaFen.MeldaVel.Client.Scenes.Main.Views;
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Protocol.Purchases;
using UniRx;
using UnityEngine;

namespace TelsaFen.MeldaVel.Client.Scenes.Main
{
	public class StartLayerBehaviour : MonoBehaviour
	{
		[SerializeField] private ChestOverlayLayerBehaviour chestLayerBehaviour;
		[SerializeField] private CreatureOverlayLayerBehaviour creatureLayerBehaviour;
		[SerializeField] private CardOverlayLayerBehaviour cardLayerBehaviour;

		private readonly ISubject<Unit> onCloseReceiver = new Subject<Unit>();

		/// <summary>
		/// Must be set by Render before the chest is clicked, because the creature and card steps
		/// read it at click time.
		/// </summary>
		private StarterBoxEntity boxEntity;

		private void Start()
		{
			chestLayerBehaviour.ActionReceiver.Subscribe(OnChestLayerActionClick);
			creatureLayerBehaviour.ActionReceiver.Subscribe(OnCreatureLayerActionClick);
			cardLayerBehaviour.ActionReceiver.Subscribe(OnCardLayerActionClick);
		}

		public void Render(StarterBoxEntity entity)
		{
			boxEntity = entity;

			chestLayerBehaviour.gameObject.Active();
			creatureLayerBehaviour.gameObject.NotActive();
			cardLayerBehaviour.gameObject.NotActive();
		}

		private void OnChestLayerActionClick(Unit unit)
		{
			creatureLayerBehaviour.gameObject.Active();
			chestLayerBehaviour.gameObject.NotActive();
			cardLayerBehaviour.gameObject.NotActive();

			creatureLayerBehaviour.Render(boxEntity.Creature);
		}

		private void OnCreatureLayerActionClick(Unit unit)
		{
			cardLayerBehaviour.gameObject.Active();
			chestLayerBehaviour.gameObject.NotActive();
			creatureLayerBehaviour.gameObject.NotActive();
			
			cardLayerBehaviour.Render(boxEntity.CreatureAbility);
		}

		private void OnCardLayerActionClick(Unit unit)
		{
			// Only signals the owner; closing or hiding this layer is left to CloseReceiver
			// subscribers.
			onCloseReceiver.OnNext(Unit.Default);
		}

		public IObservable<Unit> CloseReceiver
		{
			get { return onCloseReceiver; }
		}
	}
}
