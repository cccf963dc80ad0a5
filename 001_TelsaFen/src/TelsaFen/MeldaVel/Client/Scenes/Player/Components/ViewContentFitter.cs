/*
 * Resizes this object's RectTransform height to enclose its child content on every frame, and
 * leaves objects without a RectTransform untouched.
 */
using UnityEngine;
using TelsaFen.MeldaVel.Client.Util;

namespace TelsaFen.MeldaVel.Client.Scenes.Player.Components
{
    public class ViewContentFitter : MonoBehaviour
    {
        private void Update()
        {
            RectTransform rt = transform as RectTransform;

            if (null != rt)
            {
                rt.FitContentByHeight();
            }
        }
    }
}
