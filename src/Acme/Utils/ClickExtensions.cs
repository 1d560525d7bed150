using System;
using UnityEngine;

namespace Acme.Utils
{
    /// <summary>
    /// Listening sets the one click handler of the object; it replaces, never adds.
    /// </summary>
    public static class ClickExtensions
    {
        public static void ListenClick(this GameObject go, Action onClick) => UIEventListener.Get(go).onClick = sender => onClick();

        public static void ListenClick<T>(this GameObject go, Action<T> onClick, T value) => UIEventListener.Get(go).onClick = sender => onClick(value);

        public static void UnlistenClick(this GameObject go) => UIEventListener.Get(go).onClick = null;
    }
}
