/*
 * Views for the ring, door and wires locks. Listen makes a background click go back and makes each
 * part report its index as a string; Unlisten clears all of them.
 */
using System;
using Acme.Gui;
using Acme.Utils;
using UnityEngine;

namespace Questbox.Ui
{
    public abstract class PartsLock : Prefab
    {
        [SerializeField] private GameObject _background;
        [SerializeField] private GameObject[] _parts;

        public void Listen(Action<string> onPart, Action onBack)
        {
            _background.ListenClick(onBack);
            for (int i = 0; i < _parts.Length; i++)
            {
                // Each part passes its own index as text, so clicking part 3 appends "3" to the
                // controller's entry.
                _parts[i].ListenClick(onPart, i.ToString());
            }
        }

        public override void Unlisten()
        {
            _background.UnlistenClick();
            foreach (var part in _parts)
            {
                part.UnlistenClick();
            }
        }
    }

    public class RingLock : PartsLock { }

    public class DoorLock : PartsLock { }

    public class WiresLock : PartsLock { }
}
