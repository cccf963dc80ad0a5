/*
 * Wraps a single AudioPlayerLayer in a lazily created singleton for music playback, and separately
 * keeps a name-keyed cache of instantiated sound prefabs for short effects. The first access to
 * Instance builds the player and starts preloading six effect sounds; those loads complete
 * asynchronously. PlayPreloaded plays from the cache, and Unload destroys cached objects and
 * removes their entries.
 */
using System.Collections.Generic;
using TelsaFen.MeldaVel.Client.Models;
using UniRx;
using UnityEngine;
using Object = UnityEngine.Object;

namespace TelsaFen.MeldaVel.Client.Util
{
    public class AudioPlayer
    {
        private const string Name = "AudioPlayer";
        private static AudioPlayer instance;

        private AudioPlayerLayer layer;
        private AudioClip currentClip;
        private List<AudioClip> playList;
        private Dictionary<string, GameObject> preloadedSounds = new Dictionary<string, GameObject>();

        public enum PlayBack
        {
            Once = 1,
            Repeat = 2,
            Random = 3
        };

        /// <summary>
        /// Each construction creates a new scene object holding the layer that the playback methods
        /// drive.
        /// </summary>
        public AudioPlayer()
        {
            var playerObject = new GameObject();
            playerObject.name = Name;
            layer = playerObject.AddComponent<AudioPlayerLayer>();
        }

        /// <summary>
        /// Not synchronized, so it relies on being called from Unity's main thread.
        /// </summary>
        public static AudioPlayer Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new AudioPlayer();
                    var sounds = new List<string>();
                    sounds.Add(Sounds.ButtonClick);
                    sounds.Add(Sounds.CardClick);
                    sounds.Add(Sounds.ManaDecrease);
                    sounds.Add(Sounds.SwipeCard);
                    sounds.Add(Sounds.RechargeClick);
                    sounds.Add(Sounds.TakePhotoClick);
                    instance.PreloadList(sounds);
                }

                return instance;
            }
        }

        public List<AudioClip> PlayList
        {
            get
            {
                if (playList == null)
                {
                    playList = new List<AudioClip>();
                }

                return playList;
            }
        }

        public AudioClip CurrentClip
        {
            get { return layer.CurrentClip; }
        }

        /// <summary>
        /// Does nothing for a sound that is not in the cache, including one whose asynchronous
        /// preload has not finished yet. Stop before Play restarts a sound that is already playing
        /// from its beginning.
        /// </summary>
        public void PlayPreloaded(string sound)
        {
            if (preloadedSounds.ContainsKey(sound))
            {
                AudioSource source = preloadedSounds[sound].GetComponent<AudioSource>();
                source.Stop();
                source.Play();
            }
        }

        public void PreloadList(List<string> sounds)
        {
            foreach (string sound in sounds)
            {
                Preload(sound);
            }
        }

        private void Preload(string sound)
        {
            // The outer check only skips sounds that have already finished loading, so two calls
            // made while a load is pending both subscribe. The inner check then keeps the first
            // result and ignores the second.
            if (!preloadedSounds.ContainsKey(sound))
            {
                Sounds.PreloadSoundPrefab(sound).Subscribe(
                    r =>
                    {
                        if (!preloadedSounds.ContainsKey(sound))
                        {
                            GameObject soundObject = Object.Instantiate(r, Vector3.zero, Quaternion.identity);
                            // Cached sound objects survive scene changes and stay alive until
                            // Unload destroys them.
                            GameObject.DontDestroyOnLoad(soundObject);
                            preloadedSounds.Add(sound, soundObject);
                        }
                    }
                );
            }
        }

        public void Unload(List<string> sounds)
        {
            foreach (string sound in sounds)
            {
                if (preloadedSounds.ContainsKey(sound))
                {
                    GameObject soundObject = preloadedSounds[sound];
                    preloadedSounds.Remove(sound);
                    Object.Destroy(soundObject);
                }
            }
        }

        public void Play(AudioClip clip, bool isFade = false)
        {
            layer.Loop = false;
            layer.Play(clip, isFade);
        }

        public void PlayQueue(List<AudioClip> clips, PlayBack playBack = PlayBack.Once, bool isFade = false)
        {
            layer.Loop = false;
            layer.AddQueue(clips, true);
            layer.Play(isFade);
        }

        /// <summary>
        /// If the requested clip is already the layer's current clip, playback continues without
        /// restarting, though looping is still switched on.
        /// </summary>
        public void PlayLoop(AudioClip clip, bool isFade = false)
        {
            layer.Loop = true;
            if (null == layer.CurrentClip)
            {
                layer.Play(clip, isFade);
            }
            else
            {
                if (layer.CurrentClip != clip)
                {
                    layer.Play(clip, isFade);
                }
            }
        }

        public void StopPlayback(bool isFade = false)
        {
            layer.Stop(isFade);
        }
    }
}
