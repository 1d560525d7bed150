/*
 * Small UI behaviours. QuestSound plays its clip through the injected AudioPlayer, CompassPoint
 * only marks compass targets, and Fade shows or hides a curtain object and then calls its callback
 * at once.
 */
using System;
using Common;
using UnityEngine;
using Zenject;

namespace Questbox.Ui
{
    public class QuestSound : MonoBehaviour
    {
        [SerializeField] private AudioClip _clip;
        [Inject] private AudioPlayer _audioPlayer;

        public void PlaySound() => _audioPlayer.Play(_clip);
    }

    public class CompassPoint : MonoBehaviour { }

    public class Fade : MonoBehaviour
    {
        [SerializeField] private GameObject _curtain;

        public void FadeOut(Action onComplete)
        {
            _curtain.SetActive(true);
            onComplete();
        }

        public void FadeIn(Action onComplete)
        {
            _curtain.SetActive(false);
            onComplete();
        }
    }
}
