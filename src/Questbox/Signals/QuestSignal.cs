/*
 * Groups the quest's Zenject signal types. LevelStart and LevelEnd carry no data, three others
 * carry a string, and GetLock carries an IPuzzle. QuestboxInstaller declares each one, and
 * RoomController fires the level pair.
 */
using Acme.Utils;
using Questbox.Components.Interfaces;
using Zenject;

namespace Questbox.Signals {
    public class QuestSignal {
        public class LevelStart : Signal<LevelStart>, IQuestSignal { }
        public class LevelEnd : Signal<LevelEnd>, IQuestSignal { }
        public class OpenLock : Signal<string, OpenLock>, IQuestSignal { }
        public class SetPassword : Signal<string, SetPassword>, IQuestSignal { }
        public class LockInitialization : Signal<string, LockInitialization>, IQuestSignal { }
        public class GetLock : Signal<IPuzzle, GetLock>, IQuestSignal { }
    }
}
