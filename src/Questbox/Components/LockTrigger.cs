/*
 * A lock placed in a room. A click on a shut lock subscribes for the puzzle's reply, then fires
 * signals with the dialog name, the password and the initialization string. The puzzle that
 * answers on GetLock unsubscribes the trigger and is handed it. Once solved, the puzzle calls
 * Open, which marks the lock open, adds any reward to the inventory and asks the enclosing room to
 * check completion.
 */
using Backpack;
using Questbox.Components.Interfaces;
using Questbox.Gameplay;
using Questbox.Helpers.Enums;
using UnityEngine;
using Zenject;
using QuestSignal = Questbox.Signals.QuestSignal;

namespace Questbox.Components
{
    /// <summary>
    /// A lock in a room: a click opens its puzzle dialog, and the solved puzzle calls Open().
    /// </summary>
    public class LockTrigger : MonoBehaviour
    {
        [SerializeField] private Dialogs _dialog;
        [SerializeField] private string _password;
        [SerializeField] private string _initialization;
        [SerializeField] private Thing _thing;

        [Inject] private QuestSignal.OpenLock _openLock;
        [Inject] private QuestSignal.SetPassword _setPassword;
        [Inject] private QuestSignal.LockInitialization _lockInitialization;
        [Inject] private QuestSignal.GetLock _getLock;
        [Inject] private StackContainer _inventory;

        public bool IsOpen { get; private set; }

        private void OnClick()
        {
            if (IsOpen) return;
            // Listening must come before OpenLock fires, because the controller that opens fires
            // GetLock from within its own Open. The password and initialization follow, once the
            // controller is listening for them.
            _getLock.Listen(GetLock);
            _openLock.Fire(_dialog.ToString());
            _setPassword.Fire(_password);
            _lockInitialization.Fire(_initialization);
        }

        private void GetLock(IPuzzle puzzle)
        {
            _getLock.Unlisten(GetLock);
            puzzle.SetLock(this);
        }

        public void Open()
        {
            IsOpen = true;
            if (_thing != null) _inventory.Add(_thing);
            GetComponentInParent<RoomScene>().CheckComplete();
        }
    }
}
