/*
 * Keeps the map's markers in step with server data and the device: the device's own marker, a
 * table of chest markers keyed by entity id and a table of other players keyed by player id.
 * Callers add, move and prune entries, then push in the device position and compass heading. Each
 * frame, Update eases every marker toward its latest real position and redraws the map. Range
 * checks run only when UpdateMarkerInfo is called, and every object's in-range, out-of-range and
 * click events are forwarded through shared subjects, wrapped in a MarkerHolder. A toggle mirrors
 * and persists the stored map-visibility setting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TelsaFen.MeldaVel.Client.Settings;
using TelsaFen.MeldaVel.Client.Util;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using TelsaFen.MeldaVel.Client.Scenes.Map.Models;
using TelsaFen.MeldaVel.Client.Models;
using TelsaFen.MeldaVel.Protocol.Markers;

namespace TelsaFen.MeldaVel.Client.Scenes.Map
{
    public class MapLayerBehaviour : MonoBehaviour
    {
        [SerializeField]
        private Transform canvasTransform;

        [SerializeField]
        private Transform tapButtontransform;
        [SerializeField]
        private Toggle visibilityToggle;
        [SerializeField]
        private Animator visibilityAnimator;
        [SerializeField]
        private Text markerLabel;

        /// <summary>
        /// Range passed to each CheckIfReady, in the units of
        /// OnlineMapsUtils.DistanceBetweenPointsD. MapObject.UpdateInfoFrom treats those units as
        /// kilometres (it multiplies by 1000 and labels the result metres), so this is about 15 m.
        /// </summary>
        private const double CheckIfReadyRange = 0.015;

        /// <summary>
        /// Keyed by MarkerMapObject.ObjectIdFor, which is the entity id as a string; playerObjects
        /// below is keyed by player id. RemoveIfExists looks a key up in both.
        /// </summary>
        private readonly Dictionary<String, MarkerMapObject> markerObjects = new Dictionary<String, MarkerMapObject>();
        private readonly Dictionary<String, PlayerMapObject> playerObjects = new Dictionary<String, PlayerMapObject>();

        /// <summary>
        /// Fan-in points: each registered object's own events are re-emitted here, so subscribers
        /// need only these subjects however many objects come and go.
        /// </summary>
        private readonly ISubject<MarkerHolder> onMapObjectInRangeSubject = new Subject<MarkerHolder>();
        private readonly ISubject<MarkerHolder> onMapObjectOutOfRangeSubject = new Subject<MarkerHolder>();
        private readonly ISubject<MarkerHolder> onMapObjectOpenSubject = new Subject<MarkerHolder>();

        private readonly ISubject<bool> onVisibilityChangedSubject = new Subject<bool>();

        /// <summary>
        /// Latest device position from UpdateDevicePosition, with x as longitude and y as latitude;
        /// the drawn playerMarker only approaches it gradually in Update.
        /// </summary>
        Vector2 realPosition;
        float realCompassAngle;

        OnlineMapsMarker playerMarker;

        /// <summary>
        /// Applies the stored setting with the Fast triggers, so the toggle starts in its saved
        /// state without the animated transition; RenderLayer repeats these steps when the layer is
        /// shown again.
        /// </summary>
        void Start()
        {
            var setting = StorageImpl.Instance;
            if (setting.VisibleOnMap)
            {
                this.visibilityToggle.isOn = true;
                this.visibilityToggle.gameObject.SetActive(true);
                this.visibilityAnimator.SetTrigger("FastOn");
            }
            else
            {
                this.visibilityToggle.isOn = false;
                this.visibilityToggle.gameObject.SetActive(true);
                this.visibilityAnimator.SetTrigger("FastOff");
            }
        }

        /// <summary>
        /// A Lerp with t = deltaTime moves each marker a fraction of the remaining gap per frame,
        /// giving a glide rather than a jump. At 60 fps the device marker covers about 1.7% of the
        /// gap each frame, and other players cover half that because SmoothSpeed is 0.5. Redraw
        /// runs every frame so the moved markers appear.
        /// </summary>
        void Update()
        {
            if(playerMarker != null)
            {
                playerMarker.position = Vector2.Lerp(playerMarker.position, realPosition, Time.deltaTime * 1);
            }
            if (playerObjects != null)
            {
                foreach (var po in playerObjects.Values)
                {
                    po.Marker.position = Vector2.Lerp(po.Marker.position, po.RealPosition, Time.deltaTime * PlayerMapObject.SmoothSpeed);
                    po.Update();
                }
            }

            OnlineMaps.instance.Redraw();
        }

        public void ShowTapButton()
        {
            this.tapButtontransform.gameObject.SetActive(true);
        }

        public void HideTapButton()
        {
            this.tapButtontransform.gameObject.SetActive(false);
        }

        public void HideLayer()
        {
            this.gameObject.SetActive(false);
        }

        public void RenderLayer()
        {
            this.gameObject.SetActive(true);
            var setting = StorageImpl.Instance;
            if (setting.VisibleOnMap)
            {
                this.visibilityToggle.isOn = true;
                this.visibilityToggle.gameObject.SetActive(true);
                this.visibilityAnimator.SetTrigger("FastOn");
            }
            else
            {
                this.visibilityToggle.isOn = false;
                this.visibilityToggle.gameObject.SetActive(true);
                this.visibilityAnimator.SetTrigger("FastOff");
            }
        }

        /// <summary>
        /// After the first call this only stores the target position; Update does the movement.
        /// </summary>
        public void UpdateDevicePosition(Vector2 newPosition)
        {
            Debug.Log(newPosition.x.ToString());
            realPosition = newPosition;
            if (playerMarker == null)
            {
                // The marker is added at once, but its texture, scale and centre alignment are
                // applied only when the asynchronous texture fetch emits.
                playerMarker = OnlineMaps.instance.AddMarker(realPosition, null, string.Empty);
                Client.Models.Creatures.FetchPinTextureForTypeId(0, false).Subscribe(t =>
                {
                    playerMarker.texture = t;
                    playerMarker.scale = PlayerMapObject.PlayerMapObjectScale;
                    playerMarker.align = OnlineMapsAlign.Center;
                });              
            }
        }

        /// <summary>
        /// An existing entry with the same id is destroyed and replaced, not updated in place. The
        /// old marker, its effects and its map-position handler go away, and fresh subscriptions
        /// are made for the new object.
        /// </summary>
        public void CreateOrUpdate(MarkerMapObject mapObject)
        {
            if (markerObjects.ContainsKey(mapObject.ObjectId))
            {
                this.RemoveIfExists(mapObject.ObjectId);
            }

            markerObjects.Add(mapObject.ObjectId, mapObject);

            Meta.FetchChestPinTextureForRankId(mapObject.Entity.RankId).Subscribe(r =>
            {
                mapObject.Marker.texture = r;
            });

            // The holder carries the object in its marker slot and null in the player slot;
            // CreatePlayerMarker does the reverse.
            mapObject.OnInRangeReceiver.Subscribe(r =>
            {
                onMapObjectInRangeSubject.OnNext(new MarkerHolder(r, null));
            });

            mapObject.OnOutOfRangeReceiver.Subscribe(r =>
            {
                onMapObjectOutOfRangeSubject.OnNext(new MarkerHolder(r, null));
            });

            mapObject.OnClickToOpenReceiver.Subscribe(r =>
            {
                onMapObjectOpenSubject.OnNext(new MarkerHolder(r, null));
            });
}

        /// <summary>
        /// Unlike CreateOrUpdate, this does not replace an existing entry: Dictionary.Add throws on
        /// an id already present, so callers should check ContainsPlayer first.
        /// </summary>
        public void CreatePlayerMarker(PlayerMapObject mapObject)
        {
            playerObjects.Add(mapObject.ObjectId, mapObject);

            Client.Models.Creatures.FetchPinTextureForTypeId(mapObject.Entity.CharacterType, true).Subscribe(r =>
            {
                mapObject.Marker.texture = r;
            });

            mapObject.OnInRangeReceiver.Subscribe(r =>
            {
                onMapObjectInRangeSubject.OnNext(new MarkerHolder(null, r));
            });

            mapObject.OnOutOfRangeReceiver.Subscribe(r =>
            {
                onMapObjectOutOfRangeSubject.OnNext(new MarkerHolder(null, r));
            });

            mapObject.OnClickToOpenReceiver.Subscribe(r =>
            {
                onMapObjectOpenSubject.OnNext(new MarkerHolder(null, r));
            });
        }

        /// <summary>
        /// Only records the target position; Update glides the marker there. Ids not yet registered
        /// are ignored, so a new player must first go through CreatePlayerMarker.
        /// </summary>
        public void UpdatePlayerMarker(PlayerMarkerEntity entity)
        {
            var objId = PlayerMapObject.ObjectIdFor(entity);
            if (playerObjects.ContainsKey(objId))
            {
                PlayerMapObject playerObject = playerObjects[objId];
                Vector2 newPosition = new Vector2((float)entity.Lng, (float)entity.Lat);

                playerObject.RealPosition = newPosition;
            }
        }

        public bool ContainsPlayer(string objectId)
        {
            return playerObjects.ContainsKey(objectId);
        }

        public bool ContainsMarker(string objectId)
        {
            return markerObjects.ContainsKey(objectId);
        }

        /// <summary>
        /// Checks both tables, so the key is destroyed wherever it is registered. A missing key
        /// does nothing.
        /// </summary>
        public void RemoveIfExists(String key)
        {
            if (markerObjects.ContainsKey(key))
            {
                markerObjects[key].DestroySelf();
                markerObjects.Remove(key);
            }
            if (playerObjects.ContainsKey(key))
            {
                playerObjects[key].DestroySelf();
                playerObjects.Remove(key);
            }
        }

        /// <summary>
        /// Removes each marker whose id matches no entity in the fresh list. The keys are copied
        /// first because RemoveIfExists changes the dictionary, and changing it while enumerating
        /// its keys would throw. An empty list removes all markers, because All is true for an
        /// empty sequence.
        /// </summary>
        public void ClearOutOfDateMarkers(List<MarkerEntity> markers)
        {
            List<string> objectIdKeys = new List<string>();
            objectIdKeys.AddRange(markerObjects.Keys);
            foreach (string key in objectIdKeys)
            {
                if (markers.All(m => { return MarkerMapObject.ObjectIdFor(m) != key; }))
                {
                    this.RemoveIfExists(key);
                }
            }
        }

        /// <summary>
        /// Same pruning as ClearOutOfDateMarkers, applied to players and matched by player id.
        /// </summary>
        public void ClearOutOfDatePlayers(List<PlayerMarkerEntity> players)
        {
            List<string> objectIdKeys = new List<string>();
            objectIdKeys.AddRange(playerObjects.Keys);
            foreach (string key in objectIdKeys)
            {
                if (players.All(m => { return PlayerMapObject.ObjectIdFor(m) != key; }))
                {
                    this.RemoveIfExists(key);
                }
            }
        }

        /// <summary>
        /// Refreshes each object's tooltip distance and runs its range check against selfPoint.
        /// In-range events fire on every call while an object stays inside the range; out-of-range
        /// events fire only once, on leaving. Both reach subscribers synchronously through the
        /// subjects above.
        /// </summary>
        public void UpdateMarkerInfo(Vector2 selfPoint)
        {
            foreach (var k in markerObjects.Keys)
            {
                markerObjects[k].UpdateInfoFrom(selfPoint);
                markerObjects[k].CheckIfReady(selfPoint, CheckIfReadyRange);
            }

            foreach (var k in playerObjects.Keys)
            {
                playerObjects[k].UpdateInfoFrom(selfPoint);
                playerObjects[k].CheckIfReady(selfPoint, CheckIfReadyRange);
            }
        }

        /// <summary>
        /// Sets the same rotation on the device marker and on every registered map object.
        /// </summary>
        public void UpdateCompassValue(float angle)
        {            
            realCompassAngle = angle;
            if(playerMarker != null)
            {
                playerMarker.rotation = angle;
            }
            foreach (var k in markerObjects.Keys)
            {
                markerObjects[k].UpdateAngle(angle);
            }
            foreach (var k in playerObjects.Keys)
            {
                playerObjects[k].UpdateAngle(angle);
            }
        }

        public IObservable<MarkerHolder> OnMapObjectInRangeReciever
        {
            get
            {
                return this.onMapObjectInRangeSubject;
            }
        }

        public IObservable<MarkerHolder> OnMapObjectOutOfRangeReciever
        {
            get
            {
                return this.onMapObjectOutOfRangeSubject;
            }
        }

        public IObservable<MarkerHolder> OnMapObjectOpenReciever
        {
            get
            {
                return this.onMapObjectOpenSubject;
            }
        }


        public IObservable<bool> OnVisibilityChangedReciever
        {
            get
            {
                return this.onVisibilityChangedSubject;
            }
        }

        /// <summary>
        /// Animated counterpart of Start: it plays On or Off, persists the choice in the stored
        /// setting and then publishes the new state.
        /// </summary>
        public void OnVisibilityToggleValueChanged()
        {
            var setting = StorageImpl.Instance;
            if (this.visibilityToggle.isOn)
            {
                this.visibilityAnimator.SetTrigger("On");
                setting.VisibleOnMap = true;
            }
            else
            {
                this.visibilityAnimator.SetTrigger("Off");
                setting.VisibleOnMap = false;
            }
            onVisibilityChangedSubject.OnNext(this.visibilityToggle.isOn);
        }

        /// <summary>
        /// Tagged wrapper for forwarded events. Each holder built in this class fills exactly one
        /// slot, so IsMarker and IsPlayer tell subscribers which kind of object it carries.
        /// </summary>
        public class MarkerHolder
        {
            private readonly MapObject<MarkerEntity> markerObject;
            private readonly MapObject<PlayerMarkerEntity> playerObject;

            public MarkerHolder(MapObject<MarkerEntity> markerObject, MapObject<PlayerMarkerEntity> playerObject)
            {
                this.markerObject = markerObject;
                this.playerObject = playerObject;
            }

            public MapObject<MarkerEntity> MarkerObject
            {
                get
                {
                    return this.markerObject;
                }
            }

            public MapObject<PlayerMarkerEntity> PlayerObject
            {
                get
                {
                    return this.playerObject;
                }
            }

            public bool IsMarker
            {
                get
                {
                    return null != this.markerObject;
                }
            }

            public bool IsPlayer
            {
                get
                {
                    return null != this.playerObject;
                }
            }
        }

        public Transform CanvasRoot
        {
            get
            {
                return this.canvasTransform;
            }
        }

        /// <summary>
        /// Null until the first UpdateDevicePosition call.
        /// </summary>
        public OnlineMapsMarker PlayerMarker
        {
            get
            {
                if(playerMarker != null)
                {
                    return playerMarker;
                }
                return null;
            }
        }

        /// <summary>
        /// Reads and writes the toggle state; the stored setting is written only in
        /// OnVisibilityToggleValueChanged.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                return this.visibilityToggle.isOn;
            }
            set
            {
                this.visibilityToggle.isOn = value;
            }
        }

    }
}
