/*
 * Scales the object uniformly from startModifier, set in Awake, toward finalModifier, closing a
 * share of the remaining gap each frame.
 */
using TelsaFen.MeldaVel.Client.Util;
using UnityEngine;

public class EffectScaler : MonoBehaviour
{
    [SerializeField] private float startModifier = 1;
    [SerializeField] private float finalModifier = 1;
    [SerializeField] private float speed = 1;
    
    private void Awake()
    {
        transform.localScale = new Vector3(startModifier, startModifier, startModifier);
    }

    private void Update()
    {
        var targetScale = new Vector3(finalModifier, finalModifier, finalModifier);
        // Lerp clamps its fraction, so a speed × deltaTime of 1 or more snaps straight to the
        // target scale.
        transform.localScale = Vector3.Lerp(transform.localScale, targetScale, speed * Time.deltaTime);
    }
}
