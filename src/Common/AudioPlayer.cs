/*
 * Sound components for an object that has an AudioSource. AudioPlayer plays one-shot clips at the
 * source's volume, and MusicPlayer starts looping music once its settings are injected. Both read
 * and write volume directly on the AudioSource, so the settings only supply the starting values.
 */
using System;
using UnityEngine;
using Zenject;

namespace Common
{
    public class AudioPlayer : MonoBehaviour
    {
        [Serializable]
        public class Settings
        {
            public float Volume;
        }

        public float Volume
        {
            get => GetComponent<AudioSource>().volume;
            set => GetComponent<AudioSource>().volume = value;
        }

        [Inject]
        public void InjectDependencies(Settings settings) => Volume = settings.Volume;

        public void Play(AudioClip clip) => GetComponent<AudioSource>().PlayOneShot(clip, Volume);
    }

    public class MusicPlayer : MonoBehaviour
    {
        [Serializable]
        public class Settings
        {
            public AudioClip Music;
            public float Volume;
        }

        public float Volume
        {
            get => GetComponent<AudioSource>().volume;
            set => GetComponent<AudioSource>().volume = value;
        }

        [Inject]
        public void InjectDependencies(Settings settings)
        {
            var source = GetComponent<AudioSource>();
            source.clip = settings.Music;
            // Looping is set before Play, so the track repeats.
            source.loop = true;
            source.volume = settings.Volume;
            source.Play();
        }
    }
}
