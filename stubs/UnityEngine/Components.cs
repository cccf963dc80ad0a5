// Stand-in for the Unity engine: the built-in components the scripts use (camera, canvas, audio, animation, line renderer) as value holders, and GUI; nothing is drawn or heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60;
        public float orthographicSize { get; set; } = 5;

        /// <summary>
        /// The enabled camera tagged MainCamera; one is made on an object "Main Camera" when the scene has none.
        /// </summary>
        public static Camera main
        {
            get
            {
                var found = Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.gameObject.tag == "MainCamera");
                if (found != null)
                    return found;
                var go = new GameObject("Main Camera") { tag = "MainCamera" };
                return go.AddComponent<Camera>();
            }
        }

        /// <summary>
        /// Plain orthographic mapping: the screen's height spans twice orthographicSize world units around the camera.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            var unitsPerPixel = 2 * orthographicSize / Screen.height;
            var local = new Vector3((position.x - Screen.width / 2f) * unitsPerPixel, (position.y - Screen.height / 2f) * unitsPerPixel, position.z);
            return transform.position + transform.rotation * local;
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var pixelsPerUnit = Screen.height / (2 * orthographicSize);
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(local.x * pixelsPerUnit + Screen.width / 2f, local.y * pixelsPerUnit + Screen.height / 2f, local.z);
        }
    }

    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        public bool blocksRaycasts { get; set; } = true;
    }

    public class AudioBehaviour : Behaviour
    {
    }

    public class AudioSource : AudioBehaviour
    {
        private float startedAt;
        private bool playing;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public float volume { get; set; } = 1;

        /// <summary>
        /// Until the clip's length has passed, or until stopped when looping.
        /// </summary>
        public bool isPlaying => playing && clip != null && (loop || Time.time < startedAt + clip.length);

        public void Play()
        {
            playing = true;
            startedAt = Time.time;
        }

        public void Stop() => playing = false;

        public void PlayOneShot(AudioClip clip)
        {
        }
    }

    public class AudioListener : AudioBehaviour
    {
        public static float volume { get; set; } = 1;
    }

    public class Animator : Behaviour
    {
        private readonly HashSet<string> triggers = new HashSet<string>();

        public float speed { get; set; } = 1;
        public RuntimeAnimatorController runtimeAnimatorController { get; set; }

        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class Animation : Behaviour
    {
        public AnimationClip clip { get; set; }
        public bool isPlaying { get; private set; }

        public bool Play() => isPlaying = clip != null;
    }

    public class Renderer : Component
    {
    }

    public class LineRenderer : Renderer
    {
        private Vector3[] positions = new Vector3[2];

        public void SetPosition(int index, Vector3 position)
        {
            if (index >= positions.Length)
                System.Array.Resize(ref positions, index + 1);
            positions[index] = position;
        }
    }

    /// <summary>
    /// Immediate-mode GUI: OnGUI is never called here, and nothing is drawn or clicked.
    /// </summary>
    public static class GUI
    {
        public static void Label(Rect position, string text)
        {
        }

        public static bool Button(Rect position, string text) => false;
    }
}
