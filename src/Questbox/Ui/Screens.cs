/*
 * Views for the game's screens. Each is a Prefab whose Listen binds its buttons to callbacks
 * supplied by a controller, and whose Unlisten clears those bindings so a hidden view stops
 * reacting. Levels also hides rooms above the reached level, Game binds its slots to inventory
 * cells, Options forwards slider values, and Tips shows the tip it is given.
 */
using System;
using Acme.Gui;
using Acme.Utils;
using UnityEngine;
using Widgets.SliderElements;

namespace Questbox.Ui
{
    public class Menu : Prefab
    {
        [SerializeField] private GameObject _play;
        [SerializeField] private GameObject _options;

        public void Listen(Action onPlay, Action onOptions)
        {
            _play.ListenClick(onPlay);
            _options.ListenClick(onOptions);
        }

        public override void Unlisten()
        {
            _play.UnlistenClick();
            _options.UnlistenClick();
        }
    }

    public class Levels : Prefab
    {
        [SerializeField] private GameObject[] _rooms;
        [SerializeField] private GameObject _back;

        public void Listen(Action<int> onRoom, Action onBack, int maxLevel)
        {
            for (int i = 0; i < _rooms.Length; i++)
            {
                // Rooms up to and including maxLevel are shown: maxLevel 0 shows only room 0, and
                // maxLevel 29 shows all 30.
                _rooms[i].SetActive(i <= maxLevel);
                // Hidden rooms are bound too; each passes its own index i to onRoom.
                _rooms[i].ListenClick(onRoom, i);
            }
            _back.ListenClick(onBack);
        }

        public override void Unlisten()
        {
            foreach (var room in _rooms)
            {
                room.UnlistenClick();
            }
            _back.UnlistenClick();
        }
    }

    public class Game : Prefab
    {
        [SerializeField] private GameObject _pause;
        [SerializeField] private GameObject _tips;
        [SerializeField] private Cell[] _slots;

        public void Listen(Action onPause, Action onTips, Backpack.Cell[] cells, Action<int> onSlot)
        {
            _pause.ListenClick(onPause);
            _tips.ListenClick(onTips);
            for (int i = 0; i < _slots.Length; i++)
            {
                // Slot i gets its index and the inventory cell with the same index, so cells needs
                // at least as many entries as there are slots.
                _slots[i].Set(i, cells[i]);
                _slots[i].Listen(onSlot);
            }
        }

        public override void Unlisten()
        {
            _pause.UnlistenClick();
            _tips.UnlistenClick();
            foreach (var slot in _slots)
            {
                slot.Unlisten();
            }
        }
    }

    public class Pause : Prefab
    {
        [SerializeField] private GameObject _resume;
        [SerializeField] private GameObject _restart;
        [SerializeField] private GameObject _menu;

        public void Listen(Action onResume, Action onRestart, Action onMenu)
        {
            _resume.ListenClick(onResume);
            _restart.ListenClick(onRestart);
            _menu.ListenClick(onMenu);
        }

        public override void Unlisten()
        {
            _resume.UnlistenClick();
            _restart.UnlistenClick();
            _menu.UnlistenClick();
        }
    }

    public class Options : Prefab
    {
        [SerializeField] private Slider _music;
        [SerializeField] private Slider _sound;
        [SerializeField] private GameObject _back;

        public void Listen(Action<double> onMusic, Action<double> onSound, Action onBack)
        {
            // Both sliders report their values as doubles to the given callbacks.
            _music.Listen(onMusic);
            _sound.Listen(onSound);
            _back.ListenClick(onBack);
        }

        public override void Unlisten()
        {
            _music.Unlisten();
            _sound.Unlisten();
            _back.UnlistenClick();
        }
    }

    public class Tips : Prefab
    {
        [SerializeField] private UILabel _text;
        [SerializeField] private GameObject _back;

        public void Listen(string tip, Action onBack)
        {
            // The label is set on every Listen, so the view shows the tip passed in most recently.
            _text.text = tip;
            _back.ListenClick(onBack);
        }

        /// <summary>
        /// Only the back button has a click binding, so it is the only one cleared.
        /// </summary>
        public override void Unlisten() => _back.UnlistenClick();
    }

    public class LevelEnd : Prefab
    {
        [SerializeField] private GameObject _menu;

        public void Listen(Action onMenu) => _menu.ListenClick(onMenu);

        public override void Unlisten() => _menu.UnlistenClick();
    }
}
