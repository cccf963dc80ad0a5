/*
 * Drives a loading panel: a message text, an optional action button, a start-up background and a
 * progress slider with a percentage label. Callers only set a target through ProgressAmount or the
 * Fill methods. FixedUpdate then walks the slider toward that target a fixed step at a time, so
 * jumps in progress show as a smooth fill. The first Fill call made while the slider is hidden
 * swaps the action button out for the slider.
 */
using TelsaFen.MeldaVel.Client.Util;
using UnityEngine;
using UnityEngine.UI;

namespace TelsaFen.MeldaVel.Client.Scenes.Loading
{
	/**
	 * The class <code>RootLayerBehaviour</code> describes a root object presentation logic.
	 * It based on <code>MonoBehaviour</code>.
	 */
	public class RootLayerBehaviour : MonoBehaviour
	{
		/// <summary>
		/// Largest change to the slider per FixedUpdate; an empty bar needs 50 fixed steps to reach
		/// 1.
		/// </summary>
		const float ProgressFillRate = 0.02f;

		[SerializeField] Text outputText;
		[SerializeField] Slider progressSlider;
		[SerializeField] Text progressText;
		[SerializeField] Button actionButton;

		[SerializeField] GameObject startUpBackground;

		// It isn't animated fill amount by itself.
		// It's a static fill amount.
		// It needs to "real" animated fill amount.
		float progressAmount;

		// Gets or sets a point for animated slider from it's current value for <c>Bump(value, 0f, 1f)</c>.
		public float ProgressAmount {
			get {
				return this.progressAmount;
			}
			set {
				// Every write passes through Bump with bounds 0 and 1 before FixedUpdate reads it
				// as the slider target.
				this.progressAmount = value.Bump(0f, 1f);
			}
		}

		public void ActiveStartUpBackground(bool value)
		{
			this.startUpBackground.SetActive(value);
		}

		/**
		 * Renders a game informator with text, and an optional button.
		 */
		public void Render(string message, bool isButtonShowing = false, string actionMessage = "")
		{
			// Only the message text is optional; both branches below use actionButton directly.
			if (this.outputText != null) {
				this.outputText.text = message;
			}

			if (isButtonShowing) {
				GameObjects.Active (new GameObject[] { this.actionButton.gameObject });
				GameObjects.SetText (this.actionButton, actionMessage);
			} else {
				GameObjects.NotActive (new GameObject[] { this.actionButton.gameObject });
			}
		}

		public void FillOneQuarter()
		{
			if (!this.progressSlider.gameObject.activeSelf) {
				GameObjects.Active (new GameObject[] { this.progressSlider.gameObject });
				GameObjects.NotActive (new GameObject[] { this.actionButton.gameObject });
			}
			this.ProgressAmount = 0.25f;
		}

		public void FillHalf()
		{
			if (!this.progressSlider.gameObject.activeSelf) {
				GameObjects.Active (new GameObject[] { this.progressSlider.gameObject });
				GameObjects.NotActive (new GameObject[] { this.actionButton.gameObject });
			}
			this.ProgressAmount = 0.5f;
		}

		public void FillThreeQuarters()
		{
			if (!this.progressSlider.gameObject.activeSelf) {
				GameObjects.Active (new GameObject[] { this.progressSlider.gameObject });
				GameObjects.NotActive (new GameObject[] { this.actionButton.gameObject });
			}
			this.ProgressAmount = 0.75f;
		}

		public void FillComplete()
		{
			if (!this.progressSlider.gameObject.activeSelf) {
				GameObjects.Active (new GameObject[] { this.progressSlider.gameObject });
				GameObjects.NotActive (new GameObject[] { this.actionButton.gameObject });
			}
			this.ProgressAmount = 1f;
		}

		public void ShowProgress(bool isShowing)
		{
			if (isShowing) {
				GameObjects.Active (new GameObject[] { this.progressSlider.gameObject });
			} else if (null != this.progressSlider) {
				GameObjects.NotActive (new GameObject[] { this.progressSlider.gameObject });
			}
		}

		private void FixedUpdate()
		{
			// MoveTowards never overshoots: from 0.25 toward 0.5 the slider reads 0.27, then 0.29
			// and so on, and lands exactly on 0.5 after 13 steps.
			var value = Mathf.MoveTowards(this.progressSlider.value, this.ProgressAmount, ProgressFillRate);
			this.progressSlider.value = value;
			// The cast truncates, so the label shows 100% only once the slider reaches exactly 1.
			this.progressText.text = (int)(value * 100f) + "%";
		}
	}
}
