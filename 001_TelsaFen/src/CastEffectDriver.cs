/*
 * Keeps beam lines stretched from fixed start points to a target and shows a hit effect after a
 * delay. Enabling the object starts the delay coroutine, and each physics step moves the line ends
 * and the hit effect onto the target, so Traget must be set before the first FixedUpdate.
 */
using UnityEngine;
using System.Collections;

public class CastEffectDriver : MonoBehaviour {

    private Transform target;
    [SerializeField] Transform hitEffect;
    [SerializeField] float hitDelay = 0.5f;

    [SerializeField] LineRenderer[] lineRenderers;
    [SerializeField] Transform[] startPoints;

    [SerializeField] private Vector3 instanceDelta = Vector3.zero;      //get from outside

    public Vector3 InstanceDelta
    {
        get
        {
            return instanceDelta;
        }
    }

    public Transform Traget
    {
        set
        {
            target = value;
        }
    }
    
	void OnEnable()
    {
        if (hitEffect != null)
        {
            StartCoroutine(EnableWithDelay(hitDelay));
        }
    }

    IEnumerator EnableWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        hitEffect.gameObject.SetActive(true);
    }

    void FixedUpdate()
    {
        // Each line renderer pairs with the start point at the same index, so startPoints needs at
        // least as many entries as lineRenderers.
        for(int i = 0; i < lineRenderers.Length; i++)
        {
            lineRenderers[i].SetPosition(0, startPoints[i].position);
            lineRenderers[i].SetPosition(1, target.position);
        }

        if(hitEffect != null)
        {
            hitEffect.position = target.position;
        }
    }
    
    private void OnDestroy()
    {
        StopAllCoroutines();
    }
}
