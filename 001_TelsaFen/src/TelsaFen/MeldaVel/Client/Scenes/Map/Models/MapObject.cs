/*
 * Base for a map object tied to one entity. It owns an OnlineMaps marker, an optional pair of
 * pulse effects under a holder GameObject, and three subjects for range and click events.
 * Subclasses create instances through Initialize, which adds the marker and hooks both the
 * marker's click and the map's position-change event; DestroySelf undoes the map hook and removes
 * the holder and the marker. The owner drives it by setting RealPosition and calling Update,
 * UpdateInfoFrom and CheckIfReady, and it reads the last distance back in SetToolTip.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using System.Globalization;

namespace TelsaFen.MeldaVel.Client.Scenes.Map.Models
{
    public abstract class MapObject<T>
    {
        public abstract String ObjectId { get; }

        public const string Name = "MarkerEffect";

        /// <summary>
        /// Lerp factor per second of frame time, read by the owner when it eases Marker toward
        /// RealPosition.
        /// </summary>
        public const float SmoothSpeed = 0.5f;

        private readonly ISubject<MapObject<T>> onInRangeSubject = new Subject<MapObject<T>>();
        private readonly ISubject<MapObject<T>> onOutOfRangeSubject = new Subject<MapObject<T>>();
        private readonly ISubject<MapObject<T>> onClickToOpenSubject = new Subject<MapObject<T>>();

        private GameObject effectsHolder;
        private GameObject pulseEffect;
        private GameObject pulseActiveEffect;
        private RectTransform root;

        /// <summary>
        /// Whether the last CheckIfReady found the object inside the range; this makes the
        /// out-of-range event fire once per exit.
        /// </summary>
        private bool inRange = false;

        /// <summary>
        /// Last value from UpdateInfoFrom, a whole number of metres held as a double; it is 0 until
        /// that method is first called.
        /// </summary>
        private double distance = 0;

        protected MapObject() { }

        /// <summary>
        /// Generic over V so each subclass's factory gets its own type back. RealPosition starts
        /// equal to the marker position, so nothing glides at creation. The holder is placed at the
        /// marker's world position, the pulse objects are parented to it at its origin, and the
        /// active pulse starts hidden.
        /// </summary>
        protected static V Initialize<V>(V mapObject, T entity, OnlineMaps api, Vector2 position,
            float scale, Transform uiRoot, GameObject pulse = null, GameObject pulseActive = null) where V:MapObject<T>
        {
            mapObject.root = uiRoot.GetComponent<RectTransform>();
            mapObject.Entity = entity;
            mapObject.Marker = api.AddMarker(position, null, string.Empty);
            mapObject.RealPosition = position;
            mapObject.Marker.scale = scale;
            mapObject.Marker.align = OnlineMapsAlign.Center;

            mapObject.Marker.OnClick += mapObject.OnMarkerClick;
            OnlineMaps.instance.OnChangePosition += mapObject.OnMapsPositionChanged;

            mapObject.effectsHolder = new GameObject(Name);
            mapObject.effectsHolder.transform.position = OnlineMapsTileSetControl.instance.GetWorldPosition(mapObject.Marker.position);
            
            if (null != pulse)
            {
                mapObject.pulseEffect = pulse;
                mapObject.pulseEffect.transform.parent = mapObject.effectsHolder.transform;
                mapObject.pulseEffect.transform.localPosition = Vector3.zero;
            }

            if (null != pulseActive)
            {
                mapObject.pulseActiveEffect = pulseActive;
                mapObject.pulseActiveEffect.transform.parent = mapObject.effectsHolder.transform;
                mapObject.pulseActiveEffect.transform.localPosition = Vector3.zero;
                mapObject.pulseActiveEffect.SetActive(false);
            }

            return mapObject;
        }

        public double DistanceFrom(Vector2 point)
        {
            return OnlineMapsUtils.DistanceBetweenPointsD(point, this.Marker.position);
        }

        public void SetToolTip(Text text)
        {
            Vector2 localPos;
            // A null camera is what Unity expects for a screen-space overlay canvas. The holder's
            // screen point becomes a local point in root, and the label is placed there, upright.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(this.root, new Vector2(this.ScreenPosition.x, this.ScreenPosition.y), null, out localPos);
            text.transform.localPosition = new Vector3(localPos.x, localPos.y);
            text.transform.localEulerAngles = Vector3.zero;
            text.text = this.distance.ToString(CultureInfo.InvariantCulture) + " M";
        }

        /// <summary>
        /// Example: a distance of 0.0234 becomes 23.4, which rounds to 23, and SetToolTip shows it
        /// as "23 M".
        /// </summary>
        public void UpdateInfoFrom(Vector2 point)
        {
            this.distance = Mathf.RoundToInt((float)(this.DistanceFrom(point) * 1000.0));
        }

        /// <summary>
        /// Repositions the holder only when a pulse effect exists.
        /// </summary>
        public void Update()
        {
            if (null != this.pulseEffect)
            {
                this.effectsHolder.transform.position = OnlineMapsTileSetControl.instance.GetWorldPosition(this.Marker.position);
            }
        }

        public void UpdateAngle(float angle)
        {          
            this.Marker.rotation = angle;
        }

        /// <summary>
        /// Strictly inside the range, it marks the object in range, swaps the idle pulse for the
        /// active one and fires the in-range event, and it does this on every call while inside.
        /// Outside, it reverts the effects and fires out-of-range only if the previous call was
        /// inside. A distance exactly equal to range counts as outside.
        /// </summary>
        public void CheckIfReady(Vector2 point, double range)
        {
            double distance = OnlineMapsUtils.DistanceBetweenPointsD(point, this.Marker.position);

            if (distance < range)
            {
                this.inRange = true;
                if (this.pulseEffect != null)
                {
                    this.pulseEffect.SetActive(false);
                }
                if (this.pulseActiveEffect != null)
                {
                    this.pulseActiveEffect.SetActive(true);
                }

                this.onInRangeSubject.OnNext(this);
            }
            else if (this.inRange)
            {
                this.inRange = false;
                if (this.pulseEffect != null)
                {
                    this.pulseEffect.SetActive(true);
                }
                if (this.pulseActiveEffect != null)
                {
                    this.pulseActiveEffect.SetActive(false);
                }
                this.onOutOfRangeSubject.OnNext(this);
            }
        }

        public IObservable<MapObject<T>> OnInRangeReceiver
        {
            get
            {
                return this.onInRangeSubject;
            }
        }

        public IObservable<MapObject<T>> OnOutOfRangeReceiver
        {
            get
            {
                return this.onOutOfRangeSubject;
            }
        }

        public IObservable<MapObject<T>> OnClickToOpenReceiver
        {
            get
            {
                return this.onClickToOpenSubject;
            }
        }

        private Vector3 ScreenPosition
        {
            get
            {
                return Camera.main.WorldToScreenPoint(this.effectsHolder.transform.position);
            }
        }
        
        /// <summary>
        /// Unhooks the map's position event first, so the handler no longer reaches the holder once
        /// it is destroyed. Destroying the holder also destroys the pulse objects parented to it.
        /// </summary>
        public void DestroySelf()
        {
            OnlineMaps.instance.OnChangePosition -= OnMapsPositionChanged;
            UnityEngine.Object.Destroy(this.effectsHolder);
            OnlineMaps.instance.RemoveMarker(this.Marker, true);
        }

        public OnlineMapsMarker Marker
        {
            get;
            private set;
        }

        #region Move markers

        public Vector2 RealPosition
        {
            get;
            set;
        }

        public T Entity
        {
            get;
            private set;
        }

        #endregion

        #region Events

        private void OnMarkerClick(OnlineMapsMarkerBase markerBase)
        {
            this.onClickToOpenSubject.OnNext(this);
        }

        /// <summary>
        /// Runs on each map pan or zoom. It hides the effects while the marker is outside the
        /// visible map and keeps the holder aligned with the marker.
        /// </summary>
        private void OnMapsPositionChanged()
        {
            if (null != this.pulseEffect)
            {
                this.effectsHolder.SetActive(this.Marker.inMapView);
                this.effectsHolder.transform.position = OnlineMapsTileSetControl.instance.GetWorldPosition(this.Marker.position);
            }
        }

        #endregion
    }
}
