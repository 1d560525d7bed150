/*
 * Controllers for the lock puzzles. On opening, a controller subscribes to the password and
 * initialization signals, opens its view and fires GetLock with itself so the clicked trigger can
 * hand itself over. Player input builds Entry, Check compares it with Password once it is long
 * enough, and Solve clears the entry, goes back and opens the trigger. The barley-break lock
 * instead swaps cells on a square grid and compares the cell numbers in order.
 */
using System;
using System.Linq;
using Acme.Gui;
using Questbox.Components;
using Questbox.Components.Interfaces;
using Questbox.Ui;
using Questbox.Ui.Codelock;
using Zenject;
using QuestSignal = Questbox.Signals.QuestSignal;

namespace Questbox.Ux
{
    /// <summary>
    /// The base of the lock dialogs: the lock opens when what the player entered spells the
    /// password. While open it takes the password and initialization that its trigger sends.
    /// </summary>
    public abstract class LockController<TView> : UxBase<TView>, IPuzzle, IInitializable where TView : Prefab
    {
        [Inject] private QuestSignal.SetPassword _setPassword;
        [Inject] private QuestSignal.LockInitialization _lockInitialization;
        [Inject] private QuestSignal.GetLock _getLock;
        [Inject] private QuestSignal.LevelEnd _levelEnd;
        /// <summary>
        /// Set by SetLock when a trigger answers GetLock; Solve opens whichever trigger was set
        /// last.
        /// </summary>
        private LockTrigger _trigger;
        protected string Password;
        protected string Entry = "";

        /// <summary>
        /// Every level end clears the entry, so a partly entered code does not carry over.
        /// </summary>
        public void Initialize() => _levelEnd.Listen(ResetPuzzle);

        public override void Open()
        {
            // Subscribing before base.Open and GetLock, so the password and initialization sent
            // right after are received.
            _setPassword.Listen(SetPassword);
            _lockInitialization.Listen(LockInitialization);
            base.Open();
            _getLock.Fire(this);
        }

        public override void Close()
        {
            // Dropping these listeners stops a closed controller from taking another lock's
            // password.
            _setPassword.Unlisten(SetPassword);
            _lockInitialization.Unlisten(LockInitialization);
            base.Close();
        }

        public void SetLock(LockTrigger trigger) => _trigger = trigger;

        public virtual void ResetPuzzle() => Entry = "";

        protected virtual void LockInitialization(string initialization) { }

        private void SetPassword(string password) => Password = password;

        /// <summary>
        /// Once the entry is as long as the password: onRight and the lock opens, or the entry
        /// clears and onWrong runs.
        /// </summary>
        protected void Check(Action onRight, Action onWrong)
        {
            // Shorter entries wait for more input: with a four-character password, one to three
            // characters return here, and the fourth triggers the comparison.
            if (Entry.Length < Password.Length) return;
            if (Entry == Password)
            {
                onRight();
                Solve();
            }
            else
            {
                // A wrong full entry is cleared before onWrong runs, so the next input starts
                // fresh.
                ResetPuzzle();
                onWrong();
            }
        }

        protected void Solve()
        {
            // Order matters: clear the entry, close the dialog through Back, then open the
            // trigger, which can add a reward and complete the room.
            ResetPuzzle();
            Back.Fire();
            _trigger.Open();
        }
    }

    public class CodeLockController : LockController<CodelockBase>
    {
        /// <summary>
        /// ResetPuzzle and Back.Fire are passed to the view as its other two callbacks.
        /// </summary>
        protected override void Listen() => View.Listen(OnNum, ResetPuzzle, Back.Fire);

        public override void ResetPuzzle()
        {
            base.ResetPuzzle();
            // Also resets the view, so the displayed code clears together with the entry.
            View.Reset();
        }

        private void OnNum(string num)
        {
            Entry += num;
            View.SetQueue(Entry);
            View.PlaySound(0);
            // Sound 0 plays for every digit, then sound 2 plays on a correct full code and sound 1
            // on a wrong one.
            Check(() => View.PlaySound(2), () => View.PlaySound(1));
        }
    }

    /// <summary>
    /// Behaves the same as CodeLockController. A separate type lets the window lookup and the
    /// navigation stack, which match by type, tell the dialogs apart.
    /// </summary>
    public class CodeLockControllerOther : CodeLockController { }

    public class CurbstoneLockController : CodeLockController { }

    public class CompassLockController : LockController<CompassLock>
    {
        /// <summary>
        /// Blocks further points until the view calls OnReady.
        /// </summary>
        private bool _ready = true;

        protected override void Listen() => View.Listen(OnPoint, Back.Fire, OnReady);

        private void OnPoint(CompassPoint point)
        {
            if (!_ready) return;
            _ready = false;
            // Appends the chosen point's index from the view, so each move adds one character.
            Entry += View.GetPointIndex(point);
            View.MoveBall(point.transform.localPosition, 0.5f);
        }

        private void OnReady()
        {
            _ready = true;
            // The check runs only after a move finishes; a wrong full entry also resets the ball.
            Check(View.PlayWinSound, View.ResetBall);
        }
    }

    public class BarleyBreakLockController : LockController<BarleyBreakLock>
    {
        private int[] _locations;

        protected override void Listen() => View.Listen(OnCell, Back.Fire);

        protected override void LockInitialization(string initialization)
        {
            // The string is comma-separated cell indices, so "0,1,2" gives [0, 1, 2]; the view is
            // then placed to match.
            _locations = initialization.Split(',').Select(int.Parse).ToArray();
            View.SetPositionCells(_locations);
        }

        /// <summary>
        /// A cell beside the empty one (number 0) on the square grid swaps places with it.
        /// </summary>
        private void OnCell(int cell)
        {
            // Grid width: 9 locations give 3.
            int side = (int)Math.Sqrt(_locations.Length);
            int slot = Array.IndexOf(_locations, cell);
            // empty is the position whose cell shows number 0.
            int empty = Array.FindIndex(_locations, c => View.GetNumberFromCell(c) == 0);
            // The two positions must be exactly one step apart. With width 3, slot 5 (row 1,
            // column 2) and empty 8 (row 2, column 2) give 1 + 0 = 1 and swap; slot 4 and empty 8
            // give 1 + 1 = 2, so nothing happens.
            if (Math.Abs(slot / side - empty / side) + Math.Abs(slot % side - empty % side) != 1) return;
            (_locations[slot], _locations[empty]) = (_locations[empty], _locations[slot]);
            View.SetPositionCells(_locations);
            View.PlayPaperSound();
            // Solved when the numbers in position order spell the password. This is checked after
            // every move and does not use Entry or Check.
            if (string.Concat(_locations.Select(View.GetNumberFromCell)) != Password) return;
            View.PlayWinSound();
            Solve();
        }
    }

    public abstract class PartsLockController<TView> : LockController<TView> where TView : PartsLock
    {
        protected override void Listen() => View.Listen(OnPart, Back.Fire);

        private void OnPart(string part)
        {
            // Clicking parts 3 and then 1 makes the entry "31".
            Entry += part;
            // Empty callbacks: a parts lock opens, or clears its entry, without any feedback of
            // its own.
            Check(() => { }, () => { });
        }
    }

    public class RingLockController : PartsLockController<RingLock> { }

    public class DoorLockController : PartsLockController<DoorLock> { }

    public class WiresLockController : PartsLockController<WiresLock> { }
}
