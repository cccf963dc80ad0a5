/*
 * Map object for a server marker entity. Its id is the entity Id as a string, and NewInstance
 * places it at (longitude, latitude) at half scale through the shared MapObject setup.
 */
using TelsaFen.MeldaVel.Protocol.Markers;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TelsaFen.MeldaVel.Client.Scenes.Map.Models
{
    public class MarkerMapObject : MapObject<MarkerEntity>
    {
        private const float MarkerMapObjectScale = 0.5f;

        public static MarkerMapObject NewInstance(MarkerEntity entity, OnlineMaps api, Transform uiRoot, GameObject pulse = null, GameObject pulseActive = null)
        {
            Vector2 position = new Vector2((float)entity.Lng, (float)entity.Lat);
            return MarkerMapObject.Initialize(new MarkerMapObject(), entity, api, position, MarkerMapObjectScale, uiRoot, pulse, pulseActive);
        }

        /// <summary>
        /// Used for ObjectId and by MapLayerBehaviour when it matches fresh entities against
        /// registered keys.
        /// </summary>
        public static String ObjectIdFor(MarkerEntity entity)
        {
            return entity.Id.ToString();
        }

        public MarkerMapObject() { }

        public override string ObjectId
        {
            get { return MarkerMapObject.ObjectIdFor(this.Entity); }
        }
    }
}
