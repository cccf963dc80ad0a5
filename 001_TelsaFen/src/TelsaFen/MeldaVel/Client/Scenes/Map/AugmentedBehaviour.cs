/*
 * Controls the AR view of the map scene. Render instantiates the given object at the origin,
 * activates this object and hands the instance to AugmentedLayerBehaviour; Hide switches the layer
 * back to its results view. Enabling starts the gyroscope and subscribes to NativeToolkit
 * screenshot events, and disabling undoes both. Photo and reward actions go to the layer or out
 * through OpenReceiver.
 */
using System.Collections;
using System.Diagnostics;
using TelsaFen.MeldaVel.Client.Util;
using UniRx;
using UnityEngine;
using Debug = UnityEngine.Debug;
using TelsaFen.MeldaVel.Client.Models;

namespace TelsaFen.MeldaVel.Client.Scenes.Map
{
	public class AugmentedBehaviour : MonoBehaviour
	{
		private const string PhotoNamePrefix = "LOA";

		[SerializeField] private AugmentedLayerBehaviour layer;
		[SerializeField] private Transform markerlessTransform;
		[SerializeField] private GyroscopeBehaviour gyroscope;
		[SerializeField] private MapBehaviour mapBehaviour;

		[SerializeField] private LookAtControll lookAtControll;

		private readonly ISubject<Unit> onOpenSubject = new Subject<Unit>();

		private GameObject currentRenderObject;

		private bool isTracked;

		private void OnEnable()
		{
			gyroscope.EnableGyro();

			// Paired with the removals in OnDisable, so handlers do not stack when the object is
			// enabled again.
			NativeToolkit.OnScreenshotTaken += OnScreenshotTaken;
			NativeToolkit.OnScreenshotSaved += OnScreenshotSaved;
		}

		private void Start()
		{
		}

		private void Update()
		{
			UpdateImpl();
		}

		private void OnDisable()
		{
			NativeToolkit.OnScreenshotTaken -= OnScreenshotTaken;
			NativeToolkit.OnScreenshotSaved -= OnScreenshotSaved;

			gyroscope.DisableGyro();
		}

		public void Render(GameObject renderObject)
		{
			currentRenderObject = Instantiate(renderObject, Vector3.zero, Quaternion.identity);

			// If the object was inactive, activation runs OnEnable, which starts the gyroscope
			// before the layer renders.
			gameObject.SetActive(true);

			layer.RenderLayer(currentRenderObject);
		}

		public void Hide()
		{
			isTracked = false;
			// Deactivation triggers OnDisable, which stops the gyroscope and removes the
			// screenshot handlers.
			gameObject.SetActive(false);
			layer.RenderResultsLayer();
		}

		private IEnumerator EnableTarget()
		{
			// Waits half a second before correcting the look-at rotation and showing the reward.
			yield return new WaitForSeconds(0.5f);

			lookAtControll.CorrectRotation();
			layer.RenderReward();
		}

		private void StartImpl()
		{
		}

		private void UpdateImpl()
		{
		}

		private void StartTrackingImpl()
		{
		}

		private void EndTrackingImpl()
		{
		}

		public void OnStartTrackingEvent()
		{
			StartTrackingImpl();
		}

		public void OnBackEvent()
		{
			EndTrackingImpl();
		}

		public void OnTakePhoto()
		{
			AudioPlayer.Instance.PlayPreloaded(Sounds.TakePhotoClick);
			layer.RenderTakeScreenshot();

			// Saves a jpg in the MyScreenshots folder with the LOA name prefix. The layer is
			// updated again when OnScreenshotTaken fires.
			NativeToolkit.SaveScreenshot(PhotoNamePrefix, "MyScreenshots", "jpg");
		}

		public void OnTakeRewardEvent()
		{
			onOpenSubject.OnNext(Unit.Default);
		}

		private void OnScreenshotSaved(string obj)
		{
		}

		private void OnScreenshotTaken(Texture2D obj)
		{
			layer.RenderScreenshotTaken();
		}

		public IObservable<Unit> OpenReceiver
		{
			get { return onOpenSubject; }
		}

		public GameObject CurrentRenderObject
		{
			get { return currentRenderObject; }
		}
	}
}
