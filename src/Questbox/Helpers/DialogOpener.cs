/*
 * Turns the OpenLock signal's dialog name into an open window. Transitions maps each Dialogs value
 * to the Fire of an OpenSignal for its controller type. Initialize listens for OpenLock, parses
 * the name back into Dialogs and runs the matching entry. LockTrigger sends the name with
 * ToString, so it matches the enum member exactly.
 */
using System;
using System.Collections.Generic;
using Acme.Gui;
using Questbox.Helpers.Enums;
using Zenject;
using QuestSignal = Questbox.Signals.QuestSignal;

namespace Questbox.Helpers
{
    public class DialogOpener : IInitializable
    {
        public class Transitions
        {
            public readonly Dictionary<Dialogs, Action> Open;

            [Inject]
            public Transitions(WindowManager window)
            {
                Open = new Dictionary<Dialogs, Action>
                {
                    [Dialogs.Codelock] = window.Window<Ux.CodeLockController>().Fire,
                    [Dialogs.CodelockOther] = window.Window<Ux.CodeLockControllerOther>().Fire,
                    [Dialogs.CompassLock] = window.Window<Ux.CompassLockController>().Fire,
                    [Dialogs.WiresLock] = window.Window<Ux.WiresLockController>().Fire,
                    [Dialogs.RingLock] = window.Window<Ux.RingLockController>().Fire,
                    [Dialogs.DoorLock] = window.Window<Ux.DoorLockController>().Fire,
                    [Dialogs.CurbstoneLock] = window.Window<Ux.CurbstoneLockController>().Fire,
                    [Dialogs.BarleyBreakLock] = window.Window<Ux.BarleyBreakLockController>().Fire,
                    [Dialogs.Menu] = window.Window<Ux.Menu>().Fire
                };
            }
        }

        [Inject] private Transitions _transitions;
        [Inject] private QuestSignal.OpenLock _openLock;

        /// <summary>
        /// Enum.Parse throws for a name that is not a Dialogs member, and the indexer throws
        /// KeyNotFoundException for a member that has no entry.
        /// </summary>
        public void Initialize() => _openLock.Listen(name => _transitions.Open[Enum.Parse<Dialogs>(name)]());
    }
}
