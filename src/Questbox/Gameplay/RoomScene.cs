/*
 * RoomBackground shows a sprite by name. RoomScene, once Load has given it a background and a
 * completion callback, runs that callback when a lock reports open and every LockTrigger inside it
 * is open.
 */
using System;
using System.Linq;
using Questbox.Components;
using UnityEngine;

namespace Questbox.Gameplay
{
    public class GameRoom : MonoBehaviour { }

    public class RoomBackground : MonoBehaviour
    {
        public void Show(string sprite) => GetComponent<UISprite>().spriteName = sprite;
    }

    /// <summary>
    /// A room prefab; it is complete when every LockTrigger in it is open.
    /// </summary>
    public class RoomScene : MonoBehaviour
    {
        [SerializeField] private string _background;
        private Action _onComplete;

        public void Load(RoomBackground background, Action onComplete)
        {
            background.Show(_background);
            _onComplete = onComplete;
        }

        public void CheckComplete()
        {
            if (GetComponentsInChildren<LockTrigger>().All(trigger => trigger.IsOpen)) _onComplete();
        }
    }
}
