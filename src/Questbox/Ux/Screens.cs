/*
 * Each class is one screen: UxBase shows its injected view on Open and then calls Listen, where
 * the subclass hands the view the actions its controls trigger. Moves between screens go through
 * the nested Transitions classes, which keep the OpenSignal that WindowManager.Window<T>() returns
 * for each target screen. The screens fire those signals, or the shared Back signal, and call
 * RoomController to load, restart or pause levels.
 */
using Acme.Gui;
using Backpack;
using Common;
using Questbox.Helpers;
using Questbox.Settings;
using Zenject;

namespace Questbox.Ux
{
    /// <summary>
    /// An IUx over its view: opening shows the view and listens to it, closing hides it.
    /// </summary>
    public abstract class UxBase<TView> : IUx where TView : Prefab
    {
        /// <summary>
        /// Both fields are filled by injection, so Open, Close and every Listen need the container
        /// to have injected the object first.
        /// </summary>
        [Inject] protected TView View;
        [Inject] protected NavigationSignal.OnBack Back;

        /// <summary>
        /// The view is shown before Listen hands it its actions, and overrides such as Pause's wrap
        /// this whole pair.
        /// </summary>
        public virtual void Open()
        {
            View.Show();
            Listen();
        }

        public virtual void Close() => View.Hide();

        protected abstract void Listen();
    }

    public class Menu : UxBase<Ui.Menu>
    {
        public class Transitions
        {
            public readonly OpenSignal<Levels> Levels;
            public readonly OpenSignal<Options> Options;

            [Inject]
            public Transitions(WindowManager window)
            {
                Levels = window.Window<Levels>();
                Options = window.Window<Options>();
            }
        }

        [Inject] private Transitions _transitions;

        protected override void Listen() => View.Listen(_transitions.Levels.Fire, _transitions.Options.Fire);
    }

    public class Levels : UxBase<Ui.Levels>
    {
        public class Transitions
        {
            public readonly OpenSignal<Game> Game;

            [Inject]
            public Transitions(WindowManager window) => Game = window.Window<Game>();
        }

        [Inject] private Transitions _transitions;
        [Inject] private RoomController _roomController;

        protected override void Listen() => View.Listen(OnRoom, Back.Fire, _roomController.MaxLevel);

        /// <summary>
        /// The view passes the chosen room index here; Game is signalled first, and the level with
        /// that index is loaded after.
        /// </summary>
        private void OnRoom(int index)
        {
            _transitions.Game.Fire();
            _roomController.LoadLevel(index);
        }
    }

    public class Game : UxBase<Ui.Game>
    {
        public class Transitions
        {
            public readonly OpenSignal<Pause> Pause;
            public readonly OpenSignal<Tips> Tips;

            [Inject]
            public Transitions(WindowManager window)
            {
                Pause = window.Window<Pause>();
                Tips = window.Window<Tips>();
            }
        }

        [Inject] private Transitions _transitions;
        [Inject] private StackContainer _inventory;

        protected override void Listen() => View.Listen(_transitions.Pause.Fire, _transitions.Tips.Fire, _inventory.Cells, _inventory.Select);
    }

    public class Pause : UxBase<Ui.Pause>
    {
        public class Transitions
        {
            public readonly OpenSignal<Menu> Menu;

            [Inject]
            public Transitions(WindowManager window) => Menu = window.Window<Menu>();
        }

        [Inject] private Transitions _transitions;
        [Inject] private RoomController _roomController;

        /// <summary>
        /// The level is disabled before the view shows and enabled again only after it hides, so it
        /// stays off while pause is up.
        /// </summary>
        public override void Open()
        {
            _roomController.EnableLevel(false);
            base.Open();
        }

        public override void Close()
        {
            base.Close();
            _roomController.EnableLevel(true);
        }

        protected override void Listen() => View.Listen(Back.Fire, Restart, ToMenu);

        /// <summary>
        /// Reloads the current level, then fires the same Back signal as the view's back action, so
        /// pause is left as if back were pressed.
        /// </summary>
        private void Restart()
        {
            _roomController.LoadCurrentLevel();
            Back.Fire();
        }

        private void ToMenu()
        {
            _roomController.ResetRoom();
            _transitions.Menu.Fire();
        }
    }

    public class Options : UxBase<Ui.Options>
    {
        public class Transitions
        {
            public readonly OpenSignal<Menu> Menu;

            [Inject]
            public Transitions(WindowManager window) => Menu = window.Window<Menu>();
        }

        [Inject] private Transitions _transitions;
        [Inject] private MusicPlayer _musicPlayer;
        [Inject] private AudioPlayer _audioPlayer;

        protected override void Listen()
        {
            // The view reports doubles and the players take floats; in the tests a sound drag of 2
            // leaves the volume at 1.
            View.Listen(value => _musicPlayer.Volume = (float)value, value => _audioPlayer.Volume = (float)value,
                _transitions.Menu.Fire);
        }
    }

    public class Tips : UxBase<Ui.Tips>
    {
        [Inject] private TipsData _tipsData;
        [Inject] private RoomController _roomController;

        /// <summary>
        /// The tip is chosen by the room index at the moment of opening, so index 3 gets the fourth
        /// entry; an index past the end of Tips throws.
        /// </summary>
        protected override void Listen() => View.Listen(_tipsData.Tips[_roomController.CurrentRoomIndex], Back.Fire);
    }

    public class LevelEnd : UxBase<Ui.LevelEnd>
    {
        public class Transitions
        {
            public readonly OpenSignal<Menu> Menu;

            [Inject]
            public Transitions(WindowManager window) => Menu = window.Window<Menu>();
        }

        [Inject] private Transitions _transitions;

        protected override void Listen() => View.Listen(_transitions.Menu.Fire);
    }
}
