/*
 * Controls the visibility of the AR reward view: the tap and correct buttons, the AR camera, the
 * reward holder, and the switch between the augmented and photo layouts. RenderLayer puts a reward
 * object's FlipBoxViewBehaviour under rewardHolder and renders it before activating root.
 * RenderResultsLayer turns root, the holder and the reward button back off.
 */
using UnityEngine;
using TelsaFen.MeldaVel.Client.Scenes.Purchases;
using TelsaFen.MeldaVel.Client.Util;
using UnityEngine.UI;

namespace TelsaFen.MeldaVel.Client.Scenes.Map
{
	public class AugmentedLayerBehaviour : MonoBehaviour{
		[SerializeField] Button tapToEnableButton;
		[SerializeField] GameObject rewardHolder, rewardButton, root, photoLayout, augmentedLayout;
		[SerializeField] Button correctButton;
		[SerializeField] Camera augmentedCamera;

		public void ShowTapButton(){
			tapToEnableButton.gameObject.SetActive(true);
		}
			
		public void HideTapButton(){
			tapToEnableButton.gameObject.SetActive(false);
		}

		public void ShowCorrectButton(){
			correctButton.gameObject.SetActive(true);
		}

		public void HideCorrectButton(){
			correctButton.gameObject.SetActive(false);
		}

		/// <summary>
		/// The arena's AR camera renders only once tracking has placed the arena.
		/// </summary>
		public void SetCameraEnabled(bool isEnabled){
			augmentedCamera.enabled = isEnabled;
		}
			
		public void RenderLayer(GameObject rewardObject){
			FlipBoxViewBehaviour flipBox = rewardObject.GetComponent<FlipBoxViewBehaviour>();
			flipBox.SetTransform(rewardHolder.transform);
			flipBox.Render(true);
			root.SetActive(true);
		}

		/// <summary>
		/// RenderTakeScreenshot and RenderScreenshotTaken mirror each other, so calling them in
		/// that order swaps photoLayout in and then restores augmentedLayout.
		/// </summary>
		public void RenderTakeScreenshot(){
			GameObjects.NotActive(augmentedLayout);
			GameObjects.Active(photoLayout);
		}

		public void RenderScreenshotTaken(){
			GameObjects.Active(augmentedLayout);
			GameObjects.NotActive(photoLayout);
		}

		public void RenderReward(){
			rewardHolder.SetActive(true);
		}

		public void RenderResultsLayer(){
			root.SetActive(false);
			rewardHolder.SetActive(false);
			rewardButton.SetActive(false);
		}
	}
}
