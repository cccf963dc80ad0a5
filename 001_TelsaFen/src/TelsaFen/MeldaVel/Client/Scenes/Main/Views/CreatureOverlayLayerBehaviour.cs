/*
 * Second step of the starter pack: Render places the granted creature's model under contentHolder,
 * and the Continue click is passed through ActionReceiver.
 */
using NGettext;
using System;
using TelsaFen.MeldaVel.Client.Models;
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Protocol.Creatures;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace TelsaFen.MeldaVel.Client.Scenes.Main.Views
{
	public class CreatureOverlayLayerBehaviour : MonoBehaviour
	{
		[SerializeField] private Text noticeText;
		[SerializeField] private Text subnoticeText;
		[SerializeField] private Button actionButton;
		[SerializeField] private Transform contentHolder;

		private readonly ISubject<Unit> onActionReceiver = new Subject<Unit>();

		private void Start()
		{
			ICatalog catalog = Messages.UnsafeInstance().Catalog;
			noticeText.text = catalog.GetString("You have also been granted");
			subnoticeText.text = catalog.GetString("a creature...");
			actionButton.SetText("Continue");
		}

		public void Render(CreatureEntity entity)
		{
			// The model is instantiated when the fetch emits. Each Render adds another child, and
			// earlier instances are not removed here.
			Models.Creatures.FetchCreatureModelById(entity.TypeId)
				.Subscribe(p =>
				{
					var instance = Instantiate(p, contentHolder);
					// Zero local position and identity rotation centre the model on contentHolder,
					// whatever the prefab's own transform is.
					instance.transform.localPosition = Vector3.zero;
					instance.transform.localRotation = Quaternion.identity;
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
