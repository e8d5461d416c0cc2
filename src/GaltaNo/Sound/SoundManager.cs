/*
 * Plays registered audio clips by string ID through a single AudioSource created on first use, and
 * lets button components play a subclass-chosen sound on every click.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GaltaNo.Sound
{
    public static class SoundManager
    {
        private static readonly Dictionary<string, AudioClip> Sounds = new Dictionary<string, AudioClip>();
        private static AudioSource audioSource;

        public static void AddSound(string id, AudioClip clip)
        {
            // Adding an ID a second time replaces its clip.
            Sounds[id] = clip;
        }

        public static void PlaySound(string id)
        {
            AudioClip clip;
            if (!Sounds.TryGetValue(id, out clip))
            {
                Debug.LogWarning("Sound(" + id + ") is not added");
                return;
            }
            // Created lazily on a new game object named SoundManager; PlayOneShot lets overlapping
            // sounds share this one source.
            if (audioSource == null)
            {
                audioSource = new GameObject("SoundManager").AddComponent<AudioSource>();
            }
            audioSource.PlayOneShot(clip);
        }
    }

    public abstract class SoundHandlerClick : MonoBehaviour
    {
        protected abstract string soundID { get; }

        private void Start()
        {
            GetComponent<Button>().onClick.AddListener(() => SoundManager.PlaySound(soundID));
        }
    }
}
