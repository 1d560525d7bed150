/*
 * Runs the room sequence of the quest. It builds each room from RoomsData through RoomFactory,
 * empties the shared backpack, fires LevelEnd and LevelStart around the swap, and sends start and
 * complete events to AppMetrica. A room reports its end through the CompleteLevel callback passed
 * to RoomScene.Load. CompleteLevel then fades out and calls GetNextLevel, so rooms chain on their
 * own until the last one opens the menu. The highest reached zero-based room index is kept in
 * PlayerPrefs. A fullscreen ad is preloaded at load and shown at completion on the rooms
 * NeedShowAdv picks.
 */
using Acme.Advertise;
using Acme.Advertise.Enums;
using Acme.Gui;
using Common;
using Hundred.PixelFormula;
using Questbox.Settings;
using Questbox.Signals;
using Questbox.Ui;
using System;
using UnityEngine;
using Zenject;
using QuestSignal = Questbox.Signals.QuestSignal;

namespace Questbox.Helpers
{
    public class RoomController : MonoBehaviour
    {
        [SerializeField] private AudioClip _levelSwapSound;
        [SerializeField] private Fade _fade;
        [SerializeField] private bool _debug;
        /// <summary>
        /// Read only when _debug is set; see InjectDependencies.
        /// </summary>
        [SerializeField] private int _startRoom;

        /// <summary>
        /// Holds the opener for the menu window, taken from WindowManager when the container builds
        /// this class; CompleteLevel fires it after the last room.
        /// </summary>
        public class Transitions
        {
            public readonly OpenSignal<Ux.Menu> Menu;

            [Inject]
            public Transitions(WindowManager window)
            {
                Menu = window.Window<Ux.Menu>();
            }
        }

        private RoomsData _roomsData;
        /// <summary>
        /// PlayerPrefs key under which MaxLevel stores a zero-based room index.
        /// </summary>
        public const string MaxLevelKey = "maxOpenedLevel";
        private Transitions _transitions;
        private Backpack.StackContainer _inventory;
        private AudioPlayer _audioPlayer;
        private RoomFactory _factory;
        private Gameplay.RoomBackground _background;
        private QuestSignal.LevelStart _levelStart;
        private QuestSignal.LevelEnd _levelEnd;
        public int CurrentRoomIndex => _currentRoomIndex;
        public Gameplay.RoomScene CurrentRoom { get; private set; }

        private PaidAdvertise _advertiseController;
        /// <summary>
        /// Read from PlayerPrefs on each access, so the value survives restarts; GetInt yields 0
        /// when the key is absent.
        /// </summary>
        public int MaxLevel
        {
            get => PlayerPrefs.GetInt(MaxLevelKey);
            private set => PlayerPrefs.SetInt(MaxLevelKey, value);
        }

        private int _currentRoomIndex;
        private double _levelTime;
        private DateTime _localTime;

        [Inject]
        public void InjectDependencies(Transitions transitions, RoomFactory factory,
            Signals.QuestSignal.LevelEnd levelEnd, Signals.QuestSignal.LevelStart levelStart, Backpack.StackContainer inventory, PaidAdvertise advertiseController,
            AudioPlayer audioPlayer, RoomsData roomsData)
        {
            _advertiseController = advertiseController;
            _factory = factory;
            _transitions = transitions;
            _inventory = inventory;
            _levelStart = levelStart;
            _levelEnd = levelEnd;
            _audioPlayer = audioPlayer;
            _background = GetComponentInChildren<Gameplay.RoomBackground>();
            _roomsData = roomsData;

            // Seeds the key with 0 on first run, so HasKey holds from then on.
            if (!PlayerPrefs.HasKey(MaxLevelKey))
            {
                MaxLevel = 0;
            }

            if (_debug)
            {
                // One below the start room because GetNextLevel increments before loading: with
                // _startRoom 4, its first call loads index 4.
                _currentRoomIndex = _startRoom - 1;
            }
        }

        public void GetNextLevel()
        {
            _currentRoomIndex++;
            LoadLevel(_currentRoomIndex);
        }

        public void LoadLevel(int index)
        {
            // NeedShowAdv reads _currentRoomIndex, which is set to index only further down, so
            // this check uses the index stored before the call; after GetNextLevel the two already
            // match.
            if (NeedShowAdv())
            {
                D.Plain("Preload FullScreen").Blue.Bold.Log();
                _advertiseController.Preload(AdvertiseKind.Fullscreen);
            }

            ActionList.Instance.TrueActions.Clear();
            ActionList.Instance.TrueActions.Add("000");

            // Rooms are numbered from one and padded to three digits: index 0 gives "001", index
            // 11 gives "012".
            ActionList.Instance.LevelNumber = (index + 1).ToString("d3");

            // Start time that CompleteLevel subtracts to get the room's duration.
            _localTime = DateTime.Now;
            D.Log("time " + _localTime);

            // For index 2 this builds {"Level_number":"003"}.
            string payload = string.Concat("{\"Level_number\":\"", (index + 1).ToString("d3"), "\"}");

            AppMetrica.SendEventJson(AppMetrica.AppMetricaEvents.StartLevel, payload);
            D.Log("GAME.level.start -- { \"" + (index + 1).ToString("d3") + "\"}");
            // Fires LevelEnd and removes the previous room before the backpack is emptied and the
            // new room is built.
            DestroyCurrentLevel();

            _inventory.RemoveAll();

            var roomScene = _roomsData.GetLevel(index);
            CurrentRoom = _factory.Create(roomScene);
            // CompleteLevel is handed over here as the room's finish callback; LevelStart fires
            // only after the room is loaded.
            CurrentRoom.Load(_background, CompleteLevel);
            _levelStart.Fire();
            _currentRoomIndex = index;

            _fade.FadeIn(() =>
            {
            });

            // Only a higher index raises the stored maximum, so replaying an earlier room leaves
            // it unchanged.
            if (_currentRoomIndex <= MaxLevel) return;
            MaxLevel = _currentRoomIndex;
        }

        public void LoadCurrentLevel()
        {
            LoadLevel(_currentRoomIndex);
        }

        public void ResetRoom()
        {
            Destroy(CurrentRoom.gameObject);
        }

        private void DestroyCurrentLevel()
        {
            _levelEnd.Fire();
            if (CurrentRoom != null)
            {
                Destroy(CurrentRoom.gameObject);
            }
        }

        private void CompleteLevel()
        {
            if (NeedShowAdv())
            {
                D.Plain("Show FullScreen").Blue.Bold.Log();
                _advertiseController.Show(AdvertiseKind.Fullscreen, OnAdvComplete);
            }

            // Takes the elapsed whole seconds since LoadLevel and floors them to a multiple of
            // ten: 47.6 s rounds to 48 and is reported as 40.
            _levelTime = Math.Round(Math.Abs(_localTime.Subtract(DateTime.Now).TotalSeconds));
            int t = Mathf.FloorToInt((float)_levelTime / 10) * 10;
            D.Log("time " + t);

            // For index 2 and 40 seconds this builds {"Level_number":{"003":"40"}}.
            string payload = "{\"Level_number\":{\"" + (_currentRoomIndex + 1).ToString("d3") + "\":\"" + t.ToString() + "\"}}";

            AppMetrica.SendEventJson(AppMetrica.AppMetricaEvents.CompleteLevel, payload);
            D.Log("GAME.level.complete -- { \"" + _currentRoomIndex + "\"}");

            // Indices 0 to 28 fade out into the next room. From index 29 the menu opens instead,
            // and the index is stepped back one before the room is removed, so a later
            // LoadCurrentLevel loads the room one below it.
            if (_currentRoomIndex < 29)
            {
                _audioPlayer.Play(_levelSwapSound);
                _fade.FadeOut(GetNextLevel);
            }
            else
            {
                _transitions.Menu.Fire();
                _currentRoomIndex--;
                DestroyCurrentLevel();
            }
        }

        private void OnAdvComplete(AdvertiseResult obj)
        {
            D.Log("adv show");
        }

        /// <summary>
        /// With PlayerPrefs "group" set to 1, ads fall on odd indices from 3 (3, 5, 7, ...).
        /// Otherwise they fall on indices from 5 whose one-based number divides by 3 (5, 8, 11,
        /// ...).
        /// </summary>
        private bool NeedShowAdv()
        {
            if (PlayerPrefs.HasKey("group") && PlayerPrefs.GetInt("group") == 1)
            {
                if (_currentRoomIndex >= 3 && (_currentRoomIndex + 1) % 2 == 0)
                {
                    return true;
                }
            }
            else
            {
                if (_currentRoomIndex >= 5 && (_currentRoomIndex + 1) % 3 == 0)
                {
                    return true;
                }
            }
            return false;
        }

        public void EnableLevel(bool state)
        {
            CurrentRoom.gameObject.SetActive(state);
        }
    }
}
