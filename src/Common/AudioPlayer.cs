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

        private AudioSource _source;

        public float Volume
        {
            get => _source.volume;
            set => _source.volume = value;
        }

        [Inject]
        public void InjectDependencies(Settings settings)
        {
            _source = GetComponent<AudioSource>();
            Volume = settings.Volume;
        }

        public void Play(AudioClip clip) => _source.PlayOneShot(clip, Volume);
    }

    public class MusicPlayer : MonoBehaviour
    {
        [Serializable]
        public class Settings
        {
            public AudioClip Music;
            public float Volume;
        }

        private AudioSource _source;

        public float Volume
        {
            get => _source.volume;
            set => _source.volume = value;
        }

        [Inject]
        public void InjectDependencies(Settings settings)
        {
            _source = GetComponent<AudioSource>();
            _source.clip = settings.Music;
            _source.loop = true;
            Volume = settings.Volume;
            _source.Play();
        }
    }
}
