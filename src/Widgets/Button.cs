/*
 * Button plays the injected click sound and then calls its one stored action; its private OnClick
 * is reached by name. ButtonBarleyBreak binds an id into that action and lays itself out on a
 * grid, and Slider reports every value set, drags included, to its one listener.
 */
using System;
using Common;
using UnityEngine;
using Zenject;

namespace Widgets
{
    public class Button : MonoBehaviour
    {
        [Serializable]
        public class Settings
        {
            public AudioClip Click;
        }

        [Inject] private Settings _settings;
        [Inject] private AudioPlayer _audioPlayer;
        private Action _onClick;

        /// <summary>
        /// Replaces any earlier action.
        /// </summary>
        public void Listen(Action onClick) => _onClick = onClick;

        public void Unlisten() => _onClick = null;

        private void OnClick()
        {
            _audioPlayer.Play(_settings.Click);
            _onClick?.Invoke();
        }
    }

    public class PushButton : Button { }
}

namespace Widgets.Buttons
{
    public class ButtonBarleyBreak : Button
    {
        [SerializeField] private int _number;
        [SerializeField] private int _columns;
        [SerializeField] private float _step;

        public void Listen(Action<int> onClick, int id) => Listen(() => onClick(id));

        /// <summary>
        /// The column is slot % _columns and the row is slot / _columns: with 4 columns and a step
        /// of 100, slot 6 lands at (200, -100); zero columns throws.
        /// </summary>
        public void SetPosition(int slot) => transform.localPosition = new Vector3(slot % _columns * _step, -(slot / _columns) * _step, 0);

        public int GetNumber() => _number;
    }
}

namespace Widgets.SliderElements
{
    public class Slider : MonoBehaviour, Cola.IValue, Cola.IOnDragging
    {
        private double _value;
        private Action<double> _onChange;

        public Guid Guid { get; } = Guid.NewGuid();

        public double Value
        {
            get => _value;
            set
            {
                _value = value;
                _onChange?.Invoke(value);
            }
        }

        public void Listen(Action<double> onChange) => _onChange = onChange;

        public void Unlisten() => _onChange = null;

        /// <summary>
        /// Only x counts, clamped to 0..1.
        /// </summary>
        public void OnDragging(Vector2 position) => Value = Mathf.Clamp01(position.x);
    }
}
