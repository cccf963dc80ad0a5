/*
 * Map object for another player, keyed by PlayerId and created at (longitude, latitude) through
 * the shared MapObject setup.
 */
using TelsaFen.MeldaVel.Protocol.Markers;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TelsaFen.MeldaVel.Client.Scenes.Map.Models
{
    public class PlayerMapObject : MapObject<PlayerMarkerEntity>
    {
        /// <summary>
        /// Also applied to the device's own marker in MapLayerBehaviour, so both kinds of player
        /// pin draw at the same size.
        /// </summary>
        public const float PlayerMapObjectScale = 0.7f;

        public static PlayerMapObject NewInstance(PlayerMarkerEntity entity, OnlineMaps api, Transform uiRoot, GameObject pulse = null, GameObject pulseActive = null)
        {
            Vector2 position = new Vector2((float)entity.Lng, (float)entity.Lat);
            return MapObject<PlayerMarkerEntity>.Initialize(new PlayerMapObject(), entity, api, position, PlayerMapObjectScale, uiRoot, pulse, pulseActive);
        }

        public static String ObjectIdFor(PlayerMarkerEntity entity)
        {
            return entity.PlayerId;
        }

        public PlayerMapObject() { }

        public override string ObjectId
        {
            get { return PlayerMapObject.ObjectIdFor(this.Entity); }
        }
    }
}
