/*
 * Shows pop-up messages through one lazily created shared manager that loads the ErrorCanvas
 * prefab once and spawns a fresh copy for each message.
 */
using UnityEngine;

namespace TelsaFen.MeldaVel.Client.Util.Behaviour
{
	public class PopUpManager
	{
		static PopUpManager instance;
		GameObject errorPrefab;

		public static PopUpManager Instance {
			get {
				if (instance == null) {
					// Created on first access, so the prefab loads only then.
					instance = new PopUpManager ();
				}	
				return instance;
			}
		}

		public PopUpManager ()
		{
			this.errorPrefab = Resources.Load ("ErrorCanvas") as GameObject;
		}

		/*
			Prints messages on the PopUp view
		*/
		public void ThrowMessage (string message, Message messageType = Message.Log)
		{
			// Each call spawns another canvas at the origin.
			GameObject canvas = GameObject.Instantiate (errorPrefab, Vector3.zero, Quaternion.identity);
			PopUpView errorView = canvas.GetComponent<PopUpView> ();
			errorView.RenderMessage (message);
		}

		public enum Message
		{
			Log,
			Warning,
			Error}
		;
	}
}
