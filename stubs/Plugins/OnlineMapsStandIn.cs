// Stand-in for Online Maps (a map renderer): keeps position, zoom and markers, Web-Mercator maths, device location; nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class OnlineMaps : MonoBehaviour
{
    public static OnlineMaps instance;

    /// <summary>Size of the visible map in pixels.</summary>
    public int width = 1024, height = 1024;
    public readonly List<OnlineMapsMarker> markers = new List<OnlineMapsMarker>();

    public event Action OnChangePosition;
    public event Action OnChangeZoom;

    private double lng, lat;
    private int _zoom = 17;
    private OnlineMapsTileSetControl _control;

    private void Awake()
    {
        instance = this;
    }

    public OnlineMapsTileSetControl control
    {
        get { return _control != null ? _control : (_control = GetComponent<OnlineMapsTileSetControl>()); }
    }

    public Vector2 position
    {
        get { return new Vector2((float)lng, (float)lat); }
        set { SetPosition(value.x, value.y); }
    }

    public int zoom
    {
        get { return _zoom; }
        set
        {
            value = Math.Max(1, Math.Min(20, value));
            if (value == _zoom) return;
            _zoom = value;
            if (OnChangeZoom != null) OnChangeZoom();
        }
    }

    public Vector2 topLeftPosition
    {
        get { return OffsetFromCenter(-width / 2.0, -height / 2.0); }
    }

    public Vector2 bottomRightPosition
    {
        get { return OffsetFromCenter(width / 2.0, height / 2.0); }
    }

    public void SetPosition(double lng, double lat)
    {
        if (lng == this.lng && lat == this.lat) return;
        this.lng = lng;
        this.lat = lat;
        if (OnChangePosition != null) OnChangePosition();
    }

    public OnlineMapsMarker AddMarker(Vector2 markerPosition, Texture2D markerTexture, string label)
    {
        var marker = new OnlineMapsMarker { map = this, position = markerPosition, texture = markerTexture, label = label };
        markers.Add(marker);
        return marker;
    }

    public void RemoveMarker(OnlineMapsMarker marker, bool dispose)
    {
        markers.Remove(marker);
        if (dispose)
        {
            marker.OnClick = null;
            marker.texture = null;
        }
    }

    /// <summary>Redraws the map; nothing is drawn in the stand-in.</summary>
    public void Redraw()
    {
    }

    /// <summary>The host's tap on the index-th marker.</summary>
    public void ClickMarker(int index)
    {
        markers[index].DispatchClick();
    }

    /// <summary>Pixel offset of a coordinate from the map centre at the current zoom.</summary>
    internal void PixelOffset(Vector2 lngLat, out double dx, out double dy)
    {
        double x, y, cx, cy;
        ToPixel(lngLat.x, lngLat.y, out x, out y);
        ToPixel(lng, lat, out cx, out cy);
        dx = x - cx;
        dy = y - cy;
    }

    internal Vector2 OffsetFromCenter(double dx, double dy)
    {
        double cx, cy;
        ToPixel(lng, lat, out cx, out cy);
        double size = 256 * Math.Pow(2, _zoom);
        double y = 0.5 - (cy + dy) / size;
        return new Vector2((float)((cx + dx) / size * 360 - 180), (float)(90 - 360 * Math.Atan(Math.Exp(-y * 2 * Math.PI)) / Math.PI));
    }

    private void ToPixel(double pLng, double pLat, out double x, out double y)
    {
        double size = 256 * Math.Pow(2, _zoom);
        double sin = Math.Sin(pLat * Math.PI / 180);
        x = (pLng + 180) / 360 * size;
        y = (0.5 - Math.Log((1 + sin) / (1 - sin)) / (4 * Math.PI)) * size;
    }
}

public class OnlineMapsMarkerBase
{
    public Action<OnlineMapsMarkerBase> OnClick;

    /// <summary>Raises OnClick as a tap on the marker does.</summary>
    public void DispatchClick()
    {
        if (OnClick != null) OnClick(this);
    }
}

public class OnlineMapsMarker : OnlineMapsMarkerBase
{
    internal OnlineMaps map;
    public Vector2 position;
    public Texture2D texture;
    public string label;
    public float scale = 1f;
    public float rotation;
    public OnlineMapsAlign align = OnlineMapsAlign.Bottom;

    public bool inMapView
    {
        get
        {
            double dx, dy;
            map.PixelOffset(position, out dx, out dy);
            return Math.Abs(dx) <= map.width / 2.0 && Math.Abs(dy) <= map.height / 2.0;
        }
    }
}

/// <summary>
/// Lays the map out as a plane on the object's x/z axes, one unit per pixel, centred on the object; the finger
/// pans it one screen pixel per map pixel.
/// </summary>
public class OnlineMapsTileSetControl : MonoBehaviour
{
    public static OnlineMapsTileSetControl instance;
    public Action OnMapPress, OnMapDrag, OnMapRelease;
    /// <summary>
    /// Only stored here; no camera is tilted or turned by it, unlike the real control, which
    /// rotates the map camera with this value.
    /// </summary>
    public Vector2 cameraRotation;
    private Vector3 lastFinger;

    private void Awake()
    {
        instance = this;
    }

    private void Update()
    {
        var finger = Input.mousePosition;
        if (Input.GetMouseButtonDown(0))
        {
            lastFinger = finger;
            if (OnMapPress != null) OnMapPress();
        }
        else if (Input.GetMouseButton(0) && finger != lastFinger)
        {
            var map = GetComponent<OnlineMaps>();
            map.position = map.OffsetFromCenter(lastFinger.x - finger.x, finger.y - lastFinger.y);
            lastFinger = finger;
            if (OnMapDrag != null) OnMapDrag();
        }
        if (Input.GetMouseButtonUp(0) && OnMapRelease != null) OnMapRelease();
    }

    public Vector3 GetWorldPosition(Vector2 lngLat)
    {
        double dx, dy;
        GetComponent<OnlineMaps>().PixelOffset(lngLat, out dx, out dy);
        return transform.position + new Vector3((float)dx, 0f, (float)-dy);
    }
}

public class OnlineMapsLocationService : MonoBehaviour
{
    public Action<Vector2> OnLocationChanged;
    public Action<float> OnCompassChanged;
    public Vector2 position;
    private float heading;

    private void Start()
    {
        Input.location.Start();
    }

    private void Update()
    {
        if (Input.location.status == LocationServiceStatus.Running)
        {
            var data = Input.location.lastData;
            var reported = new Vector2(data.longitude, data.latitude);
            if (reported != position)
            {
                position = reported;
                if (OnLocationChanged != null) OnLocationChanged(position);
            }
        }
        var trueHeading = Input.compass.trueHeading;
        if (trueHeading != heading)
        {
            heading = trueHeading;
            if (OnCompassChanged != null) OnCompassChanged(heading);
        }
    }
}

public static class OnlineMapsUtils
{
    /// <summary>Great-circle distance in kilometres between two lng/lat points.</summary>
    public static double DistanceBetweenPointsD(Vector2 p1, Vector2 p2)
    {
        const double toRad = Math.PI / 180;
        double dLat = (p2.y - p1.y) * toRad, dLng = (p2.x - p1.x) * toRad;
        double a = Math.Sin(dLat / 2) * Math.Sin(dLat / 2) + Math.Cos(p1.y * toRad) * Math.Cos(p2.y * toRad) * Math.Sin(dLng / 2) * Math.Sin(dLng / 2);
        return 6371 * 2 * Math.Atan2(Math.Sqrt(a), Math.Sqrt(1 - a));
    }
}
