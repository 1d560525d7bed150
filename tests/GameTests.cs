/*
 * Runs the whole game through GameStart's text commands and checks it by looking objects up by
 * path, reading PlayerPrefs and searching the captured console, where analytics and ads print
 * their lines. Every test begins with Start, which resets the prefs, sets the saved max level and
 * the group, redirects the console, and builds and runs the scene. The tests share the static
 * Scene, the prefs file and Console, so they run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using Common;
using Example;
using Questbox.Helpers;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    public class GameTests
    {
        private readonly StringWriter _output = new StringWriter();

        /// <summary>
        /// Prefs are written before Run, so anything read from them while the game starts sees
        /// these values; in these tests Start(29) lets rooms up to 29 be clicked.
        /// </summary>
        private RoomController Start(int maxLevel = 0, int group = 0)
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.SetInt(RoomController.MaxLevelKey, maxLevel);
            PlayerPrefs.SetInt("group", group);
            // Redirected before Run, so lines printed during startup are captured too.
            Console.SetOut(_output);
            GameStart.Build().Run();
            return Scene.Components<RoomController>().First();
        }

        private static void Click(params string[] names) => names.ToList().ForEach(name => GameStart.Command("click " + name));

        /// <summary>
        /// One click per character: Enter("nums", "1234") clicks nums1, nums2, nums3 and nums4.
        /// </summary>
        private static void Enter(string part, string entry) => entry.ToList().ForEach(c => Click(part + c));

        private static bool Active(string name) => GameStart.Find(name) != null;

        [Fact]
        public void StartOpensMenu()
        {
            Start();
            GameStart.Command("show");
            Assert.EndsWith("Menu(Clone)\n  play\n  options\n", _output.ToString());
        }

        [Fact]
        public void CompletedRoomLoadsNextAndRaisesMaxLevel()
        {
            var rooms = Start();
            Click("play");
            // rooms1 is not found when the saved max level is 0.
            Assert.False(Active("rooms1"));
            Click("rooms0", "chest");
            Enter("nums", "1234");
            Click("lock");
            Enter("nums", "1234");
            // The chest and then the lock both take 1234; solving room 0 moves to room 1, saves
            // max level 1 and leaves slots0 without an icon.
            Assert.Equal(1, rooms.CurrentRoomIndex);
            Assert.Equal(1, PlayerPrefs.GetInt(RoomController.MaxLevelKey));
            Assert.False(Active("slots0/icon"));
            var output = _output.ToString();
            // Level numbers are 1-based and padded to three digits, so room index 0 reports "001".
            Assert.Contains("StartLevel {\"Level_number\":\"001\"}", output);
            Assert.Contains("CompleteLevel {\"Level_number\":{\"001\":\"0\"}}", output);
            Assert.Contains("StartLevel {\"Level_number\":\"002\"}", output);
        }

        [Fact]
        public void LastRoomReturnsToMenu()
        {
            Start(29);
            Click("play", "rooms29", "lock");
            Enter("parts", "3102");
            Assert.True(Active("Menu(Clone)/play"));
            Assert.False(Active("lock"));
        }

        [Theory]
        [InlineData(1, "LPLSLPLSL")]
        [InlineData(0, "LLLPLSL")]
        public void FullscreenAdsFollowTheGroupSchedule(int group, string expected)
        {
            Start(29, group);
            Click("play", "rooms2", "lock");
            Enter("points", "0246");
            for (int room = 3; room <= 5; room++)
            {
                Click("lock");
                Enter("parts", "3102");
            }
            // Each StartLevel line becomes L, each ad preload P and any other ad line S; over the
            // starts of rooms 2 to 6, group 1 gives LPLSLPLSL, and group 0 shows no ad line before
            // the third start.
            var events = _output.ToString().Split('\n')
                .Where(line => line.StartsWith("[ads]") || line.Contains("StartLevel"))
                .Select(line => line.Contains("StartLevel") ? 'L' : line.StartsWith("[ads] preload") ? 'P' : 'S');
            Assert.Equal(expected, string.Concat(events));
        }

        [Theory]
        [InlineData(1, "nums", "1111", "1234")]
        [InlineData(2, "points", "0000", "0246")]
        [InlineData(3, "parts", "0000", "3102")]
        [InlineData(4, "parts", "0000", "3102")]
        [InlineData(5, "parts", "0000", "3102")]
        [InlineData(6, "nums", "1111", "1234")]
        [InlineData(7, "cells", "0", "67")]
        public void LockOpensOnTheRightEntryOnly(int room, string part, string wrong, string right)
        {
            var rooms = Start(29);
            Click("play", "rooms" + room, "lock");
            // The first piece's position is taken before the wrong entry, to show that the wrong
            // entry leaves it where it was.
            var position = GameStart.Find(part + wrong[0]).transform.localPosition;
            Enter(part, wrong);
            Assert.Equal(position, GameStart.Find(part + wrong[0]).transform.localPosition);
            Assert.Equal(room, rooms.CurrentRoomIndex);
            Enter(part, right);
            Assert.Equal(room + 1, rooms.CurrentRoomIndex);
            Assert.True(Active("Game(Clone)"));
        }

        [Fact]
        public void BackpackSlotShowsThingAndSelection()
        {
            Start();
            Click("play", "rooms0", "chest");
            Enter("nums", "1234");
            var icon = GameStart.Find("slots0/icon").GetComponent<UISprite>();
            // Once the chest is opened, the icon takes the key sprite at 180 by 120.
            Assert.Equal(("key", 180, 120), (icon.spriteName, icon.width, icon.height));
            Assert.False(Active("slots0/mark"));
            Click("slots0/button");
            Assert.True(Active("slots0/mark"));
        }

        [Fact]
        public void PauseRestartsAndLeavesToMenu()
        {
            var rooms = Start();
            Click("play", "rooms0", "pause");
            Assert.False(Active("lock"));
            var room = rooms.CurrentRoom;
            Click("restart");
            Assert.NotSame(room, rooms.CurrentRoom);
            Assert.True(Active("Game(Clone)/pause") && Active("lock"));
            Click("pause", "menu");
            Assert.True(Active("Menu(Clone)"));
            Assert.False(Active("lock"));
        }

        [Fact]
        public void OptionsSlidersSetVolume()
        {
            Start();
            Click("options");
            GameStart.Command("drag music 0.25");
            GameStart.Command("drag sound 2");
            Assert.Equal(0.25f, Scene.Components<MusicPlayer>().First().Volume);
            // The sound drag of 2 ends as 1 because the slider clamps drag positions to 0..1.
            Assert.Equal(1f, Scene.Components<AudioPlayer>().First().Volume);
            Click("back");
            Assert.True(Active("Menu(Clone)"));
        }

        [Fact]
        public void TipsShowTheCurrentRoomsTip()
        {
            Start(29);
            Click("play", "rooms3", "tips");
            Assert.Equal("Room 4: look closer at the lock.", GameStart.Find("Tips(Clone)/text").GetComponent<UILabel>().text);
            Click("back");
            Assert.True(Active("Game(Clone)"));
        }
    }
}
