/*
 * Plays one sound clip from the camera's position, then destroys its own game object once the clip
 * has finished.
 */
using UnityEngine;
using System.Collections;

public class EffectSound : MonoBehaviour
{

    public AudioSource source;
    public AudioClip clip;

    // Use this for initialization
    IEnumerator Start()
    {
        // Unparenting first means the later Destroy removes only this object, and the sound is no
        // longer carried along with the old parent.
        transform.parent = null;
        transform.position = Camera.main.transform.position;
        source.PlayOneShot(clip);
        yield return new UnityEngine.WaitForSeconds(clip.length);
        Destroy(gameObject);
    }
}
