using System;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

#if !UNITY_WEBGL
#endif

public enum OnlineMapsAlign
{
    TopLeft = 0,
    Top = 1,
    TopRight = 2,
    Left = 3,
    Center = 4,
    Right = 5,
    BottomLeft = 6,
    Bottom = 7,
    BottomRight = 8
}

public enum OnlineMapsBufferStatus
{
    wait,
    working,
    complete,
    start,
    disposed
}

public enum OnlineMapsCameraAdjust
{
    maxElevationInArea,
    centerPointElevation
}

public enum OnlineMapsEvents
{
    changedPosition,
    changedZoom
}

public enum OnlineMapsFindDirectionAvoid
{
    none,
    tolls,
    highways,
    ferries
}

public enum OnlineMapsFindDirectionMode
{
    driving,
    walking,
    bicycling,
    transit
}

public enum OnlineMapsFindDirectionUnits
{
    metric,
    imperial
}

public enum OnlineMapsLocationServiceMarkerType
{
    twoD,
    threeD
}

public enum OnlineMapsMarker2DMode
{
    flat,
    billboard
}

public enum OnlineMapsPositionRangeType
{
    center,
    border
}

public enum OnlineMapsProjectionEnum
{
    sphericalMercator,
    wgs84Mercator
}

public enum OnlineMapsProviderEnum
{
    arcGis,
    google,
    nokia,
    mapQuest,
    virtualEarth,
    openStreetMap,
    sputnik,
    aMap,
    custom = 999
}

public enum OnlineMapsQueryStatus
{
    downloading,
    success,
    error,
    disposed
}

public enum OnlineMapsQueryType
{
    none,
    location,
    direction,
    osm,
    places,
    autocomplete,
    elevation,
    geonames,
    placeDetails,
    ors,
    bingMapsLocation,
    nominatim,
    hereRoutingAPI
}

public enum OnlineMapsRedrawType
{
    full,
    area,
    move,
    none
}

public enum OnlineMapsRWTConnectorMode
{
    markerOnPosition,
    centerOnPosition
}

public enum OnlineMapsRWTConnectorPositionMode
{
    transform,
    coordinates,
    scenePosition
}

public enum OnlineMapsShowMarkerTooltip
{
    onHover,
    onPress,
    always,
    none
}

public enum OnlineMapsSource
{
    Online,
    Resources,
    ResourcesAndOnline
}

public enum OnlineMapsTarget
{
    texture,
    tileset
}

public enum OnlineMapsTileStatus
{
    none,
    loading,
    loaded,
    loadedFromCache,
    error,
    disposed
}

public enum OnlineMapsTilesetCheckMarker2DVisibility
{
    pivot,
    bounds
}

public enum OnlineMapsTilesetDrawingMode
{
    meshes,
    overlay
}

public enum OnlineMapsZoomMode
{
    target,
    center
}
