/*
 * Shows the about panel and handles its buttons. Each button plays the click sound first, and the
 * link buttons hand an external address to Application.OpenURL. Back hides the panel and signals
 * BackReceiver, on which MainBehaviour reloads its data.
 */
using UnityEngine;
using TelsaFen.MeldaVel.Protocol.Abilities;
using TelsaFen.MeldaVel.Protocol.Meta;
using TelsaFen.MeldaVel.Client.Scenes.Abilities.Views;
using TelsaFen.MeldaVel.Protocol.Players;
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Client.Models;
using UniRx;
using NGettext;
using System;

namespace TelsaFen.MeldaVel.Client.Scenes.Main
{
	public class AboutUsLayerBehaviour : MonoBehaviour
	{
		[SerializeField] GameObject root;

		/// <summary>
		/// Emits one Unit per back click; it keeps no history, so a subscriber added later only
		/// sees later clicks.
		/// </summary>
		readonly ISubject<Unit> onBackSubject = new Subject<Unit> ();

		public void Render()
		{
			this.root.SetActive (true);
		}

		public void OnBackClick()
		{
			AudioPlayer.Instance.PlayPreloaded(Sounds.ButtonClick);
			this.root.SetActive (false);
			this.onBackSubject.OnNext (Unit.Default);
		}

		public void OnFacebookClick()
		{
			AudioPlayer.Instance.PlayPreloaded(Sounds.ButtonClick);
			Application.OpenURL ("https://www.facebook.com/examplestudio");
		}

		public void OnInstagramClick()
		{
			AudioPlayer.Instance.PlayPreloaded(Sounds.ButtonClick);
			Application.OpenURL ("https://www.instagram.com/examplestudio");
		}
		public void OnMailClick()
		{
			AudioPlayer.Instance.PlayPreloaded(Sounds.ButtonClick);
			var email = "hello@studio.example";
			var subject = EscapeURL ("");
			var body = EscapeURL ("");
			Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
		}
		public void OnTowarioClick()
		{
		}
		public void OnArosaursClick()
		{
			AudioPlayer.Instance.PlayPreloaded(Sounds.ButtonClick);
			Application.OpenURL ("https://www.kickstarter.com/projects/examplestudio/league-of-arosaurs");
		}

		string EscapeURL(string url)
		{
			return WWW.EscapeURL(url).Replace("+","%20");
		}

		public IObservable<Unit> BackReceiver {
			get {
				return this.onBackSubject;
			}
		}
	}
}
