/*
 * Compass puzzle view. A click on a point reports that CompassPoint, a background click acts as
 * back, and a ball is tweened between points with DOTween. When a move completes, the onReady
 * callback given to Listen fires; Unlisten drops that callback.
 */
using System;
using Acme.Gui;
using Acme.Utils;
using DG.Tweening;
using UnityEngine;

namespace Questbox.Ui
{
    public class CompassLock : Prefab
    {
        [SerializeField] private GameObject _background;
        [SerializeField] private GameObject _ball;
        [SerializeField] private CompassPoint[] _points;
        [SerializeField] private CompassPoint _startPoint;

        [Header("Sounds")]
        [SerializeField] private QuestSound _ballSound;
        [SerializeField] private QuestSound _winSound;

        /// <summary>
        /// Cleared by Unlisten, so a tween that finishes afterwards invokes nothing.
        /// </summary>
        private Action _onReady;

        public CompassPoint StartPoint => _startPoint;

        public void Listen(Action<CompassPoint> onPoint, Action onBack, Action onReady)
        {
            _onReady = onReady;
            _background.ListenClick(onBack);
            foreach (var point in _points)
            {
                point.gameObject.ListenClick(onPoint, point);
            }
        }

        public override void Unlisten()
        {
            _background.UnlistenClick();
            foreach (var point in _points)
            {
                point.gameObject.UnlistenClick();
            }

            _onReady = null;
        }

        public void MoveBall(Vector2 point, float duration)
        {
            _ball.transform.DOLocalMove(point, duration).OnComplete(SetReady);
            _ballSound.PlaySound();
        }

        public void SetReady()
        {
            _onReady?.Invoke();
        }

        /// <summary>
        /// Returns the point's position in _points as a string, such as "2" for the third point, or
        /// an empty string for a point not in the array.
        /// </summary>
        public string GetPointIndex(CompassPoint point)
        {
            for (int i = 0; i < _points.Length; i++)
            {
                if (_points[i] == point)
                {
                    return i.ToString();
                }
            }
            return String.Empty;
        }

        public void ResetBall()
        {
            // Zero duration sends the ball back to the start point; it still plays the ball sound
            // and reports ready on completion, through MoveBall.
            MoveBall(_startPoint.transform.localPosition, 0f);
        }

        public void PlayWinSound()
        {
            _winSound.PlaySound();
        }
    }
}
