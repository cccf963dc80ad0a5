/*
 * Transform helpers that destroy or list direct children, and that resize a RectTransform's height
 * to enclose the content below its origin.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace TelsaFen.MeldaVel.Client.Util
{
    public static class RichTransform
    {
        public static Transform ClearUnsafe(this Transform transform)
        {
            // Destroy takes effect at the end of the frame, so the children stay present and
            // counted until then.
            foreach (Transform ch in transform)
            {
                UnityEngine.Object.Destroy(ch.gameObject);
            }

            return transform;
        }

        public static List<GameObject> GetChildren(this Transform transform)
        {
            List<GameObject> items = new List<GameObject>();

            if (null == transform)
            {
                return items;
            }

            // Lists only direct children, in sibling order, and a null transform gives an empty
            // list.
            foreach (Transform ch in transform)
            {
                items.Add(ch.gameObject);
            }

            return items;
        }

        public static void FitContentByHeight(this RectTransform transform, float freeSpace = 0)
        {
            // GetComponentsInChildren includes the transform itself, which the loop skips, and
            // leaves out inactive descendants.
            RectTransform[] rts = transform.GetComponentsInChildren<RectTransform>();

            float lowestBottomY = 0;

            foreach (RectTransform child in rts)
            {
                if (child == transform)
                {
                    continue;
                }

                // sizeDelta.y equals the real height only when the child's anchors do not stretch
                // vertically.
                float aHeight = child.sizeDelta.y;

                Vector2 aPivot = child.pivot;

                // Gives the bottom edge in the parent's local space: a child at y -200 with pivot
                // 0.5 and height 100 has its bottom at -250.
                float localY = transform.InverseTransformPoint(child.position).y - aPivot.y * aHeight;

                if (lowestBottomY > localY)
                {
                    lowestBottomY = localY;
                }

            }

            // Because the search starts from 0, only content below the origin counts, so the
            // example above yields a height of 250 plus freeSpace.
            float parentHeight = Mathf.Abs(lowestBottomY) + freeSpace;

            transform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, parentHeight);
        }
    }
}
