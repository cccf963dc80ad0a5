using System.Collections.Generic;
using UnityEngine;

namespace TelsaFen.MeldaVel.Client.Util
{
    /// <summary>
    /// Plays music through one AudioSource: a single clip, or a queue whose clips follow one
    /// another, each optionally faded in or out. Kept across scene loads, because AudioPlayer holds
    /// on to it for the whole session.
    /// </summary>
    public class AudioPlayerLayer : MonoBehaviour
    {
        private const float FadeSeconds = 1f;

        private readonly Queue<AudioClip> queue = new Queue<AudioClip>();
        private AudioSource source;
        private bool isQueuePlaying;

        /// <summary>
        /// Volume change per second: positive while fading in, negative while fading out.
        /// </summary>
        private float fadeSpeed;

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
            source = gameObject.AddComponent<AudioSource>();
        }

        public AudioClip CurrentClip
        {
            get { return source.clip; }
        }

        public bool Loop
        {
            get { return source.loop; }
            set { source.loop = value; }
        }

        public void Play(AudioClip clip, bool isFade)
        {
            isQueuePlaying = false;
            PlayClip(clip, isFade);
        }

        /// <summary>
        /// Plays the queue from its head; the next clip starts when the current one ends.
        /// </summary>
        public void Play(bool isFade)
        {
            isQueuePlaying = queue.Count > 0;
            if (isQueuePlaying)
            {
                PlayClip(queue.Dequeue(), isFade);
            }
        }

        /// <summary>
        /// isReplace drops the clips still waiting before the new ones are added.
        /// </summary>
        public void AddQueue(List<AudioClip> clips, bool isReplace)
        {
            if (isReplace)
            {
                queue.Clear();
            }

            foreach (var clip in clips)
            {
                queue.Enqueue(clip);
            }
        }

        /// <summary>
        /// With a fade the music stops once the volume reaches 0.
        /// </summary>
        public void Stop(bool isFade)
        {
            isQueuePlaying = false;
            if (isFade)
            {
                fadeSpeed = -1f / FadeSeconds;
            }
            else
            {
                fadeSpeed = 0f;
                source.Stop();
            }
        }

        private void PlayClip(AudioClip clip, bool isFade)
        {
            fadeSpeed = isFade ? 1f / FadeSeconds : 0f;
            source.volume = isFade ? 0f : 1f;
            source.clip = clip;
            source.Play();
        }

        private void Update()
        {
            if (fadeSpeed != 0f)
            {
                source.volume = Mathf.Clamp01(source.volume + fadeSpeed * Time.deltaTime);
                if (source.volume <= 0f)
                {
                    source.Stop();
                }

                if (source.volume <= 0f || source.volume >= 1f)
                {
                    fadeSpeed = 0f;
                }
            }

            if (isQueuePlaying && !source.isPlaying)
            {
                Play(false);
            }
        }
    }
}
