/*
 * First step of the starter pack: shows the localized granted-pack text and passes the Continue
 * click through ActionReceiver.
 */
using NGettext;
using System;
using TelsaFen.MeldaVel.Client.Util;
using UnityEngine;
using UnityEngine.UI;
using UniRx;

namespace TelsaFen.MeldaVel.Client.Scenes.Main.Views
{
	public class ChestOverlayLayerBehaviour : MonoBehaviour
	{
		[SerializeField] private Text noticeText;
		[SerializeField] private Text subnoticeText;
		[SerializeField] private Button actionButton;
		[SerializeField] private Transform contentHolder;

		/// <summary>
		/// Subscribers get only the IObservable view of this subject.
		/// </summary>
		private readonly ISubject<Unit> onActionReceiver = new Subject<Unit>();

		private void Start()
		{
			ICatalog catalog = Messages.UnsafeInstance().Catalog;
			noticeText.text = catalog.GetString("You have been granted");
			subnoticeText.text = catalog.GetString("starter pack of 7 cards!");
			actionButton.SetText("Continue");
		}

		public IObservable<Unit> ActionReceiver
		{
			get { return onActionReceiver; }
		}

		/// <summary>
		/// Each call emits one Unit, which StartLayerBehaviour handles by switching to the creature
		/// overlay.
		/// </summary>
		public void OnInnerActionButtonClick()
		{
			onActionReceiver.OnNext(Unit.Default);
		}
	}
}
