/*
 * Serializable set of window prefabs, edited inside the QuestboxSettings asset. QuestboxInstaller
 * passes each field to BindWindow, so each one becomes an injectable window built from its prefab.
 */
using System;
using Questbox.Ui;
using Questbox.Ui.Codelock;

namespace Questbox
{
    [System.Serializable]
    public class Windows
    {
        public Ui.Menu Menu;
        public Ui.Levels Levels;
        public Ui.Options Options;
        public Ui.Tips Tips;
        public Ui.Game Game;
        public Ui.LevelEnd LevelEnd;
        public Ui.Pause Pause; 
        public CodelockBase CodelockView;
        public RingLock RingLock;
        public DoorLock DoorLock;
        public WiresLock WiresLock;
        public CompassLock CompassLock;
        public BarleyBreakLock BarleyBreakLock;
    }
}
