/*
 * Runs the location map. It follows device position and compass, keeps chest markers and nearby
 * players on the map layer in step with server responses, and sends a tap either to a PvP match
 * request or to the AR chest flow. OnEnable wires map and location-service events and starts a
 * one-second player poll, and OnDisable undoes both. Each location change sends the position to
 * the server and refreshes players, but refetches markers only after enough movement. Opening a
 * chest goes from map to augmented view to apply request to reward layer, and closing the reward
 * returns through ShowMap.
 */
using System;
using NGettext;
using UnityEngine;
using UniRx;
using TelsaFen.MeldaVel.Client.Models;
using TelsaFen.MeldaVel.Client.Net.Http;
using TelsaFen.MeldaVel.Client.Scenes.Loading;
using TelsaFen.MeldaVel.Client.Scenes.Main;
using TelsaFen.MeldaVel.Client.Scenes.Map.Models;
using TelsaFen.MeldaVel.Client.Util;
using TelsaFen.MeldaVel.Protocol.Markers;
using TelsaFen.MeldaVel.Protocol.Queue;
using TelsaFen.MeldaVel.Client.Scenes.Purchases;
using TelsaFen.MeldaVel.Protocol.Purchases;

namespace TelsaFen.MeldaVel.Client.Scenes.Map
{
	public class MapBehaviour : BaseBehaviour {
		/// <summary>
		/// Quality level 1 is applied while this scene is enabled, and level 0 is restored before
		/// changing to the menu or loading scene.
		/// </summary>
		private const int  MainQualitySettingsLevel = 0;
		private const int ArQualitySettingsLevel = 1;
		private const float CameraRotationSpeed = 10f;
		/// <summary>
		/// Seconds between repeat vibrations while a chest stays in range.
		/// </summary>
		private const float VibrationRate = 3f;
		/// <summary>
		/// Radius passed to both the marker request and the nearby-player request.
		/// </summary>
		private const int DefaultRadius = 256;
		private static readonly TimeSpan PlayersUpdateInterval = TimeSpan.FromSeconds(1);
		/// <summary>
		/// Minimum distance, as measured by DistanceBetweenPointsD, between the last marker fetch
		/// point and the new location before markers are fetched again.
		/// </summary>
		private const double MarkersUpdateKmDiff = 0.1f;

		[SerializeField] MapLayerBehaviour layer;
		[SerializeField] float inertia = 5f;
		[SerializeField] Camera mapCamera;
		[SerializeField] AcceptLayerBehaviour acceptlayer;
		[SerializeField] AugmentedBehaviour augmentedBehaviour;
		[SerializeField] RewardLayerBehaviour rewardBehaviour;
		[SerializeField] GameObject pulsePrefab, pulseActivePrefab, playerPulsePrefab, playerPulseActivePrefab;
		/// <summary>
		/// Half-width of the box around the device within which the map may be dragged;
		/// UpdateAllowRange overwrites it on enable, so the inspector value matters only until
		/// then.
		/// </summary>
		[SerializeField] float allowRange = 1;

		private OnlineMaps api;
		private OnlineMapsLocationService service;
		/// <summary>
		/// Vector2.zero in currentLngLat or lastMarkersUpdateLngLat means no position yet; x is
		/// longitude and y is latitude throughout.
		/// </summary>
		private Vector2 currentLngLat = Vector2.zero, lastAlowedLngLat, lastMarkersUpdateLngLat = Vector2.zero;
		/// <summary>
		/// While false, Update eases the map toward lastAlowedLngLat every frame; only a press, a
		/// drag or CenterOnSelfPosition sets it back to true.
		/// </summary>
		private bool dontLerp = true;
		private bool augmentedEnabled = false;
		private bool vibrationEnabled = false;
		private float lastVibrateTime;
		/// <summary>
		/// The chest marker or open target most recently reported by the layer; OnOpenChestEvent
		/// and OnChestOpenClick both read it.
		/// </summary>
		private MapLayerBehaviour.MarkerHolder lastObjectInRange;
		private IDisposable playersUpdateTrigger;
		private PlayerMarkerEntity selectedPlayerEntity;
		private GameObject currentAlert;
		private float currentCompass;

		private void OnEnable(){
			Initialize();
			SetQuality(ArQualitySettingsLevel);
			api = GetComponent<OnlineMaps>();
			service = GetComponent<OnlineMapsLocationService>();
			api.control.OnMapPress += OnMapPress;
			api.control.OnMapDrag += OnMapDrag;
			api.control.OnMapRelease += OnMapRelease;
			service.OnLocationChanged += OnLocationChanged;
			service.OnCompassChanged += OnCompassChanged;
			currentLngLat = api.position;

			// Must come after the api lookup, because the range is read from the map's current
			// visible corners.
			UpdateAllowRange();

			// Polls nearby players once per second on the main thread, skipping ticks until a
			// non-zero position is known.
			playersUpdateTrigger = Observable.Interval(PlayersUpdateInterval).ObserveOnMainThread().Subscribe(i => {
				if(Vector2.zero != currentLngLat){
					FetchNearbyPlayers(currentLngLat);
				}
			});
		}

		private void OnDisable(){
			// Unsubscribing here keeps a re-enable from attaching each handler twice.
			api.control.OnMapPress -= OnMapPress;
			api.control.OnMapDrag -= OnMapDrag;
			api.control.OnMapRelease -= OnMapRelease;
			service.OnLocationChanged -= OnLocationChanged;
			service.OnCompassChanged -= OnCompassChanged;

			if(playersUpdateTrigger != null){
				playersUpdateTrigger.Dispose();
				playersUpdateTrigger = null;
			}
		}

		private void Start(){
			augmentedBehaviour.OpenReceiver.Subscribe(unit => OnChestOpenClick(unit));
			// Subscribed once, not on every reward, so closing runs ShowMap once.
			rewardBehaviour.CloseReceiver.Subscribe(unit => {
				rewardBehaviour.HideLayer();
				ShowMap();
			});
			layer.OnMapObjectOpenReciever.Subscribe(r => {
				// Map taps are ignored while the AR chest view is up; a player opens the match
				// prompt, while a marker becomes the chest target and starts vibration.
				if(!augmentedEnabled){
					if(r.IsPlayer){
						OnPlayerRequestMatch(r.PlayerObject.Entity);
					}else{
						lastObjectInRange = r;
						EnableVibration();
					}
				}
			});
			layer.OnMapObjectOutOfRangeReciever.Where(r => r.IsMarker).Subscribe(r => {
				if(!augmentedEnabled){
					DisableVibration();
				}
			});
			layer.OnMapObjectInRangeReciever.Where(r => r.IsMarker).Subscribe(r => {
				if(!augmentedEnabled){
					lastObjectInRange = r;
					EnableVibration();
				}
			});
			// r is the new visibility flag and is sent with the current position before players
			// are refetched, whereas TryUpdateLocation sends layer.IsVisible.
			layer.OnVisibilityChangedReciever.Subscribe(r => {
				var lat = currentLngLat.y;
				var lng = currentLngLat.x;
				this.Execute<PlayerMarkerEntity>(new PutLatLngRequest(lat, lng, r), true).FireAndForget();
				FetchNearbyPlayers(currentLngLat);
			});
		}

		private void Update(){
			var targetY = currentCompass;
			// If the heading is more than half a turn ahead of the camera, it is shifted down by
			// 360 so the lerp takes the short way; for example a heading of 350 with the camera at
			// 10 becomes -10. More than half a turn behind, it is shifted up by 360.
			if(targetY - OnlineMapsTileSetControl.instance.cameraRotation.y > 180f && targetY >= 0f){
				currentCompass = targetY - 360f;
			}else if(OnlineMapsTileSetControl.instance.cameraRotation.y - targetY > 180f){
				currentCompass = targetY + 360f;
			}
			targetY = Mathf.Lerp(OnlineMapsTileSetControl.instance.cameraRotation.y, currentCompass, Time.deltaTime * CameraRotationSpeed);
			var cameraRotation = new Vector2(0f, targetY);
			OnlineMapsTileSetControl.instance.cameraRotation = cameraRotation;

			// The tap button is re-shown every frame while vibration is on, and the device buzzes
			// again once more than VibrationRate seconds have passed since the last buzz.
			if(vibrationEnabled){
				layer.ShowTapButton();
				if(Time.time - lastVibrateTime > VibrationRate){
					lastVibrateTime = Time.time;
					Devices.VibrateCompat();
				}
			}else{
				layer.HideTapButton();
			}

			if(!dontLerp){
				// Covers a fraction inertia*deltaTime of the remaining gap each frame, so with
				// inertia 5 at 60 fps about 8% of the distance is closed per frame.
				var newPos = Vector2.Lerp(api.position, lastAlowedLngLat, inertia * Time.deltaTime);
				api.SetPosition(newPos.x, newPos.y);
			}
		}

		public void OnOpenChestEvent(){
			// Expects lastObjectInRange to have been set by an in-range or open event from the
			// layer.
			OnPlayerApplyChest( lastObjectInRange.MarkerObject.Entity );
		}

		public void CenterOnSelfPosition(){
			// Stops a pull back toward a target clamped before the centering.
			dontLerp = true;
			api.position = service.position;
		}

		public void ShowMap(){
			mapCamera.enabled = true;
			augmentedEnabled = false;
			DisableVibration();
			layer.RenderLayer();
			// Clearing the last fetch point makes the following OnLocationChanged fetch markers
			// whatever the distance moved.
			lastMarkersUpdateLngLat = Vector2.zero;
			OnLocationChanged(currentLngLat);
		}

		public void LoadMenuScene(){
			SetQuality(MainQualitySettingsLevel);
			AudioPlayer.Instance.PlayPreloaded(Sounds.ButtonClick);
			LoadScene(typeof(MainBehaviour));
		}

		public void UpdateAll(){
			OnLocationChanged(currentLngLat);
		}
			
		private void EnableVibration(){
			Devices.VibrateCompat();
			lastVibrateTime = Time.time;
			vibrationEnabled = true;
		}

		private void DisableVibration(){
			vibrationEnabled = false;
		}

		private void OnChestOpenClick(Unit unit){
			AudioPlayer.Instance.PlayPreloaded(Sounds.ButtonClick);
			// Only a marker target can be applied. On error, the request returns to the map,
			// closes the reward and AR views, and shows an alert with the error message and a
			// localized Close action.
			if(lastObjectInRange !=null && lastObjectInRange.IsMarker){
				var entity = lastObjectInRange.MarkerObject.Entity;
				this.Execute<PurchaseEntity>(new PutApplyRequest(entity.Id), true).Subscribe(OnApplyReward, ex => {
					ShowMap();
					rewardBehaviour.HideLayer();
					augmentedBehaviour.Hide();
					currentAlert = AlertLayerBehaviour.NewInstance();
					var catalog = Messages.UnsafeInstance().Catalog;
					var actions = new System.Collections.Generic.Dictionary<string, System.Action>() {
						{ catalog.GetString("Close"), () => OnAlertCloseClick() }
					};
					AlertLayerBehaviour.ApplyText(currentAlert, ex.Message);
					AlertLayerBehaviour.ApplyActions(currentAlert, actions);
				});
			}
		}

		private void OnApplyReward(PurchaseEntity entity){
			layer.HideLayer();
			augmentedBehaviour.Hide();
			// Hands the chest object already shown in the AR view to the reward layer.
			rewardBehaviour.Render(entity, augmentedBehaviour.CurrentRenderObject, false);
		}

		private void OnLocationChanged(Vector2 lngLat){
			currentLngLat = lngLat;
			layer.UpdateDevicePosition(currentLngLat);
			TryUpdateLocation(lngLat);
			FetchNearbyPlayers(lngLat);
			// Example: moving 0.05 from the last fetch point only refreshes marker info locally,
			// while moving 0.1 or more refetches and resets the fetch point inside FetchMarkers.
			if(Vector2.zero != lastMarkersUpdateLngLat){
				var diff = OnlineMapsUtils.DistanceBetweenPointsD(lngLat, lastMarkersUpdateLngLat);
				if(diff >= MarkersUpdateKmDiff){
					FetchMarkers(lngLat);
				}else{
					layer.UpdateMarkerInfo(lngLat);
				}
			}else{
				FetchMarkers(lngLat);
			}
		}
			
		private void OnCompassChanged(float angle){
			// The camera target takes the device's true heading, while the layer is given the
			// event's angle.
			currentCompass = Input.compass.trueHeading;
			layer.UpdateCompassValue(angle);
		}

		private void OnMapPress(){
			dontLerp = true;
			layer.UpdateMarkerInfo(currentLngLat);
		}

		private void OnMapDrag(){
			dontLerp = true;
		}

		private void OnMapRelease(){
			// A release outside Bounds clamps the target to the nearest allowed edge and starts
			// easing back; a release inside makes the current position the new allowed target.
			if(IsOutOfBounds){
				lastAlowedLngLat = LastAlowedPosition;
				dontLerp = false;
			}else{
				lastAlowedLngLat = api.position;
			}
		}

		public void OnMatchAlertApplyClick(){
			AudioPlayer.Instance.PlayPreloaded(Sounds.ButtonClick);
			acceptlayer.HideLayer();
			// Builds a private PvP queue entry against the player chosen in OnPlayerRequestMatch,
			// with flags telling LoadingBehaviour to open in queue mode and, if chosen, in AR
			// mode.
			var queue = new EnqueueEntity { CreatureId = Storage.LastSelectedCreatureId, Type = QueueType.QUEUE_PVP, VillainPlayerId = selectedPlayerEntity.PlayerId };
			Args.BoolArgs = new System.Collections.Generic.Dictionary<string, bool>(){
				{ LoadingBehaviour.QueueModeArgsKey, true }, 
				{ LoadingBehaviour.PrivateQueueArgsKey, true },
				{ LoadingBehaviour.ArModeArgsKey, acceptlayer.IsAr }
			};
			Args.ObjectArgs = new System.Collections.Generic.Dictionary<string, object>(){
				{ LoadingBehaviour.QueueModeArgsKey, queue }
			};
			SetQuality(MainQualitySettingsLevel);
			LoadScene(typeof(LoadingBehaviour));
		}

		public void OnMatchAlertCancelClick(){
			acceptlayer.HideLayer();
		}
			
		private void OnAlertCloseClick(){
			if(null != currentAlert){
				Destroy(currentAlert);
			}
		}
			
		private Rect Bounds {
			get {
				// Rect's width and height slots hold the upper longitude and latitude limits here,
				// not sizes; with position (30, 60) and range 0.1 they are 30.1 and 60.1, against
				// xMin 29.9 and yMin 59.9.
				return new Rect(currentLngLat.x - allowRange, currentLngLat.y - allowRange, currentLngLat.x + allowRange, currentLngLat.y + allowRange);
			}
		}

		private bool IsOutOfBounds {
			get {
				var bounds = Bounds;
				// width and height are compared as the upper limits that Bounds stored in them.
				return api.position.x < bounds.xMin || api.position.x > bounds.width || api.position.y < bounds.yMin || api.position.y > bounds.height;
			}
		}

		private Vector2 LastAlowedPosition {
			get {
				var bounds = Bounds;
				var pos = api.position;
				var lx = pos.x;
				var ly = pos.y;
				// Each axis is clamped on its own, so with the box above a position of (30.3,
				// 60.0) becomes (30.1, 60.0).
				if(pos.x < bounds.xMin){
					lx = bounds.xMin;
				}else if(pos.x > bounds.width){
					lx = bounds.width;
				}
				if(pos.y < bounds.yMin){
					ly = bounds.yMin;
				}else if(pos.y > bounds.height){
					ly = bounds.height;
				}
				return new Vector2(lx, ly);
			}
		}

		private void TryUpdateLocation(Vector2 lngLat){
			var lat = lngLat.y;
			var lng = lngLat.x;
			this.Execute<PlayerMarkerEntity>(new PutLatLngRequest(lat, lng, layer.IsVisible), true).FireAndForget();
		}

		private void FetchMarkers(Vector2 lngLat){
			lastMarkersUpdateLngLat = lngLat;
			var lat = lngLat.y;
			var lng = lngLat.x;
			this.Execute<MarkersEntity>(new GetMarkersRequest(lat, lng, DefaultRadius), true)
				.Where(r => null != r)
				.Subscribe(RenderMarkers);
		}

		private void RenderMarkers(MarkersEntity entity){
			// Stale markers are cleared first, and only ids the layer lacks get new objects with
			// fresh pulse instances; existing markers are left as they are. Marker info is
			// refreshed even when the list is empty.
			if(!entity.Markers.IsNullOrEmpty()){
				layer.ClearOutOfDateMarkers(entity.Markers);
				foreach(var marker in entity.Markers){
					if(!layer.ContainsMarker(MarkerMapObject.ObjectIdFor(marker))){
						var pulse = Instantiate(pulsePrefab, Vector3.zero, Quaternion.identity);
						var pulseActive = Instantiate(pulseActivePrefab, Vector3.zero, Quaternion.identity);
						layer.CreateOrUpdate( MarkerMapObject.NewInstance( marker, api, layer.CanvasRoot, pulse, pulseActive ) );
					}
				}
			}
			layer.UpdateMarkerInfo(currentLngLat);
		}

		private void FetchNearbyPlayers(Vector2 lngLat){
			var lat = lngLat.y;
			var lng = lngLat.x;
			this.Execute<MarkersEntity>(new GetNearbyRequest(lat, lng, DefaultRadius), true)
				.Where(r => null != r)
				.Subscribe(RenderPlayers);
		}

		private void RenderPlayers(MarkersEntity entity){
			if(!entity.Players.IsNullOrEmpty()){
				// When the player is hidden, the list is cut down to the player's own entry, so
				// the out-of-date pass below removes every other player marker.
				if(!Storage.VisibleOnMap){
					var selfPlayer = entity.Players.Find(player => player.PlayerIndexId == Storage.PlayerIndexId);
					entity.Players.Clear();
					if(null != selfPlayer){
						entity.Players.Add(selfPlayer);
					}
				}

				layer.ClearOutOfDatePlayers(entity.Players);
				foreach(var player in entity.Players){
					// Other players are updated or created only while the player is visible; every
					// other entry, including the player's own, instead loads the pin texture for
					// its character type onto the self marker.
					if(Storage.PlayerIndexId != player.PlayerIndexId && Storage.VisibleOnMap){
						if(layer.ContainsPlayer(PlayerMapObject.ObjectIdFor( player ))){
							layer.UpdatePlayerMarker(player);
						}else{
							var pulse = Instantiate(playerPulsePrefab, Vector3.zero, Quaternion.identity);
							var pulseActive = Instantiate(playerPulseActivePrefab, Vector3.zero, Quaternion.identity);
							layer.CreatePlayerMarker( PlayerMapObject.NewInstance( player, api, layer.CanvasRoot, pulse, pulseActive ) );
						}
					}else{
						var playerMarker = layer.PlayerMarker;
						if(null != playerMarker){
							Client.Models.Creatures.FetchPinTextureForTypeId(player.CharacterType).Subscribe(t => {
								// The texture arrives asynchronously, so both the marker and the
								// texture are checked again before use.
								if(null != playerMarker && null != t){
									playerMarker.texture = t;
									playerMarker.scale = PlayerMapObject.PlayerMapObjectScale;
									playerMarker.align = OnlineMapsAlign.Center;
								}
							});
						}
					}
				}
			}
		}

		private void OnPlayerApplyChest(MarkerEntity entity){
			AudioPlayer.Instance.PlayPreloaded(Sounds.ButtonClick);
			DisableVibration();
			layer.HideLayer();
			mapCamera.enabled = false;

			// augmentedEnabled is set only once the rank's chest prefab has arrived, so map events
			// are still handled until then.
			Meta.FetchChestPrefabForRankId(entity.RankId).Subscribe(r => {
				augmentedEnabled = true;
				augmentedBehaviour.Render(r);
			});
		}

		private void OnPlayerRequestMatch(PlayerMarkerEntity entity){
			AudioPlayer.Instance.PlayPreloaded(Sounds.ButtonClick);
			// Kept for OnMatchAlertApplyClick, which reads its PlayerId.
			selectedPlayerEntity = entity;
			var catalog = Messages.UnsafeInstance().Catalog;
			var text = catalog.GetString( "Are you sure to request battle with this player?" );
			acceptlayer.Render(selectedPlayerEntity.PlayerId, text);
		}

		private void UpdateAllowRange(){
			var topLeft = api.topLeftPosition;
			var btmRight = api.bottomRightPosition;
			// The latitude span of the visible map becomes the range; a view from 55.8 down to
			// 55.7 gives 0.1.
			allowRange = Mathf.Abs(topLeft.y - btmRight.y);
		}
	}
}
