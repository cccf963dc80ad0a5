/*
 * Shows a sequence of help texts on a UI layer, one per tap, and can place a copy of a highlight
 * object for each step. `Render` loads `scenarioQueue`, and optionally `highlightQueue`, then
 * shows the first item at once. Each tap on the inner action button goes to
 * `OnInnerActionButtonClick`, which dequeues the next text, and the next highlight while any
 * remain. When a tap finds no text left, `ActionReceiver` emits so the owner can close or move on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;
using UniRx;

using TelsaFen.MeldaVel.Client.Util;

namespace TelsaFen.MeldaVel.Client.Scenes.Help
{

	public class HelpLayerBehaviour : MonoBehaviour
	{
		[SerializeField]
		private Image backgourndImage;

		[SerializeField]
		private Text helpText;

		[SerializeField]
		private Text noticeText;

		[SerializeField]
		private GameObject currentHighlightObject;

		/// <summary>
		/// Null until the first `Render`; `IsNullOrEmpty` treats null the same as an empty queue.
		/// </summary>
		private Queue<string> scenarioQueue = null;

		private Queue<GameObject> highlightQueue = null;

		/// <summary>
		/// Emits only on a tap made after the last text has been shown, not on taps that advance
		/// the text.
		/// </summary>
		private readonly ISubject<Unit> onActionReceiver = new Subject<Unit>();

		void Start()
		{
			var c = Messages.UnsafeInstance().Catalog;
			noticeText.text = c.GetString("Tap To Proceed");
		}

		/// <summary>
		/// Render simple help text.
		/// </summary>
		/// <param name="text">The text.</param>
		/// <param name="hightlight">If not null shows and monitors click.</param>
		public void Render(string text, GameObject hightlight = null)
		{
			// The first text is shown right away, so for a single text the next tap finds the
			// queue empty and emits.
			scenarioQueue = new Queue<string>(new string[] { text });
			if (null != hightlight)
			{
				highlightQueue = new Queue<GameObject>(new GameObject[] { hightlight });
			}
			TryRenderQueue();
		}

		public void Render(Queue<string> scenario, Queue<GameObject> highlight = null)
		{
			// Copies the caller's queue, so the caller's own queue is not drained as the steps
			// advance.
			scenarioQueue = new Queue<string>(scenario);
			if (null != highlight)
			{
				highlightQueue = new Queue<GameObject>(highlight);
			}
			TryRenderQueue();
		}

		/// <summary>
		/// Raised when internal action (or next click) button pressed.
		/// </summary>
		public void OnInnerActionButtonClick()
		{
			// Example: with a three-text scenario, `Render` shows text 1, the next two taps show
			// texts 2 and 3, and the fourth tap emits on `ActionReceiver`.
			if (TryRenderQueue() == false)
			{
				onActionReceiver.OnNext(Unit.Default);
			}
		}

		/// <summary>
		/// ActionReceiver emits when user clicks internal action (or next click) button.
		/// </summary>
		/// <value>The action receiver.</value>
		public IObservable<Unit> ActionReceiver { get { return onActionReceiver; } }

		private bool TryRenderQueue()
		{
			if (scenarioQueue.IsNullOrEmpty() == false)
			{
				helpText.text = scenarioQueue.Dequeue();
				// Highlights pair with texts by position. If there are fewer highlights than
				// texts, later texts keep the last clone on screen, because `Highlight` is not
				// called again.
				if (highlightQueue.IsNullOrEmpty() == false)
				{
					Highlight(highlightQueue.Dequeue());
				}
				return true;
			}
			return false;
		}

		private void Highlight(GameObject obj)
		{
			// The clone takes the source's world position but is parented under the background
			// image's transform.
			var pos = obj.transform.position;
			var t = backgourndImage.transform;
			if (null != currentHighlightObject)
			{
				// Only one highlight clone exists at a time; the previous one is destroyed before
				// the new one is made.
				Destroy(currentHighlightObject);
			}
			currentHighlightObject = Instantiate(obj, pos, Quaternion.identity, t);
			if (null != currentHighlightObject)
			{
				var button = currentHighlightObject.GetComponent<Button>();
				if (null != button)
				{
					// A fresh click event drops every listener the clone carried over from the
					// source button. A tap on the clone then only advances the help.
					button.onClick = new Button.ButtonClickedEvent();
					button.onClick.AddListener(OnInnerActionButtonClick);
				}
			}
		}

	}

}
