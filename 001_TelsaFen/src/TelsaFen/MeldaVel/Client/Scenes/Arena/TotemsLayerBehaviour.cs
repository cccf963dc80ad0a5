/*
 * Parents a totem to the slot with the fewest children, scanning in order and stopping at the
 * first empty slot; ties go to the earlier slot. A totem in an empty slot sits at the slot's
 * origin. Otherwise it is offset randomly by up to 0.3 on x and z, so totems sharing a slot are
 * spread apart.
 */
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

namespace TelsaFen.MeldaVel.Client.Scenes.Arena
{
    public class TotemsLayerBehaviour : MonoBehaviour
    {
        private const float MaxRandomPositionDelta = 0.3f;
        
        [SerializeField] private List<Transform> slots;

        public void PutTotem(GameObject totem)
        {
            int bestIndex = -1;
            int prevMinCount = -1;
            
            for (int i = 0; i < slots.Count; i++)
            {
                if (prevMinCount == -1)
                {
                    prevMinCount = slots[i].childCount;
                    bestIndex = i;
                }
                else if (slots[i].childCount < prevMinCount)
                {
                    prevMinCount = slots[i].childCount;
                    bestIndex = i;
                }

                if (slots[i].childCount == 0)
                {
                    break;
                }
            }

            var position = Vector3.zero;

            // With child counts [2, 1, 1], index 1 wins with one child, so the new totem gets a
            // random offset.
            if (prevMinCount > 0)
            {
                var x = Random.Range(-MaxRandomPositionDelta, MaxRandomPositionDelta);
                var z = Random.Range(-MaxRandomPositionDelta, MaxRandomPositionDelta);
                
                position = new Vector3(x, 0, z);
            }

            totem.transform.SetParent(slots[bestIndex]);
            totem.transform.localScale = Vector3.one;
            totem.transform.localEulerAngles = Vector3.zero;
            totem.transform.localPosition = position;
        }
    }
}
