/*
 * Runs the quest game as a console program. Build makes the scene objects, window prefabs and data
 * assets, sets their serialized fields by reflection, and returns a SceneContext whose installers
 * get the settings, room controller and UI root. Main runs that context and then feeds each input
 * line to Command. Command finds an active object by the tail of its path, then clicks it, drags
 * it or prints the state, and advances one scene frame. Fill and Part walk each component's
 * private fields and create a named child for every serialized object field, so windows and rooms
 * get full hierarchies without prefab files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Backpack;
using Cola;
using Common;
using Questbox;
using Questbox.Components;
using Questbox.Gameplay;
using Questbox.Helpers;
using Questbox.Helpers.Enums;
using Questbox.Installers;
using Questbox.Settings;
using Questbox.Ui;
using UnityEngine;
using Widgets.Buttons;
using Zenject;

namespace Example
{
    /// <summary>
    /// Does the engine's part: makes the scene, the window prefabs and the assets, with serialized
    /// fields set by name as the engine's loader would, and runs the typed commands.
    /// </summary>
    public static class GameStart
    {
        /// <summary>
        /// Initial cell order sent to barley-break locks: comma-separated cell indices, one per
        /// grid position, which the lock controller parses with int.Parse.
        /// </summary>
        private const string BarleyBreakStart = "0,1,2,3,4,5,8,6,7";
        /// <summary>
        /// One atlas shared by every sprite Fill creates; its only sprite is "key", sized 240 by
        /// 160, which is also the icon of the chest's reward.
        /// </summary>
        private static readonly UIAtlas Atlas = new UIAtlas { sprites = { ["key"] = new Vector2(240, 160) } };
        /// <summary>
        /// Array sizes keyed by exact field name. Fill makes that many parts for any field with one
        /// of these names; for example, _rooms gives 30 children named rooms0 to rooms29, and
        /// _cells gives the 9 cells of a 3 by 3 grid.
        /// </summary>
        private static readonly Dictionary<string, int> Counts = new Dictionary<string, int>
        {
            ["_rooms"] = 30, ["_slots"] = 5, ["_nums"] = 10, ["_points"] = 8, ["_cells"] = 9, ["_parts"] = 4
        };
        /// <summary>
        /// Kept by Build so that Show can walk the open windows and read the room background
        /// sprite.
        /// </summary>
        private static UIRoot _root;
        private static RoomController _rooms;

        public static void Main()
        {
            Build().Run();
            // Reading stops at end of input or at a line that is exactly quit.
            for (string line; (line = Console.ReadLine()) != null && line != "quit";) Command(line);
        }

        /// <summary>
        /// Password each lock gets, chosen by dialog kind; Show prints it as the clue. The &lt;=
        /// test depends on the declared order of the Dialogs values.
        /// </summary>
        private static string Password(Dialogs dialog) => dialog == Dialogs.CompassLock ? "0246"
            : dialog == Dialogs.BarleyBreakLock ? "123456780"
            : dialog <= Dialogs.CodelockOther || dialog == Dialogs.CurbstoneLock ? "1234" : "3102";

        public static SceneContext Build()
        {
            // Clearing the roots first lets Build run again on an empty scene.
            Scene.Roots.Clear();
            _root = new GameObject("UIRoot").AddComponent<UIRoot>();
            _rooms = new GameObject("RoomController").AddComponent<RoomController>();
            // Filling the room controller gives it its serialized parts before the background
            // child is added next to them.
            Fill(_rooms);
            var background = Child("background", _rooms.transform);
            background.AddComponent<UISprite>();
            background.AddComponent<RoomBackground>();
            new GameObject("GameRoom").AddComponent<GameRoom>();
            // AudioSource is added first because both players read it through GetComponent.
            new GameObject("AudioPlayer").AddComponent<AudioSource>().gameObject.AddComponent<AudioPlayer>();
            new GameObject("MusicPlayer").AddComponent<AudioSource>().gameObject.AddComponent<MusicPlayer>();

            var windows = new Windows();
            // Every public field of Windows gets a new prefab named after the field; an abstract
            // field type is filled with a CodeLock instead.
            foreach (var field in typeof(Windows).GetFields())
            {
                field.SetValue(windows, Prefab(field.FieldType.IsAbstract ? typeof(CodeLock) : field.FieldType, field.Name));
            }
            var cells = (ButtonBarleyBreak[])Get(windows.BarleyBreakLock, "_cells");
            for (int i = 0; i < cells.Length; i++)
            {
                // Cell i gets number (i + 1) % count. With 9 cells, cells 0 to 7 hold 1 to 8 and
                // cell 8 holds 0, the number the barley-break controller treats as the empty
                // square.
                Set(cells[i], "_number", (i + 1) % cells.Length);
                Set(cells[i], "_columns", 3);
                Set(cells[i], "_step", 100f);
            }
            var points = (CompassPoint[])Get(windows.CompassLock, "_points");
            for (int i = 0; i < points.Length; i++)
            {
                // Places the 8 points on a circle of radius 100, clockwise from the top, truncated
                // to whole units: point 0 at (0,100), point 1 at (70,70), point 2 at (100,0).
                points[i].transform.localPosition = new Vector3((int)(100 * Math.Sin(i * Math.PI / 4)), (int)(100 * Math.Cos(i * Math.PI / 4)), 0);
            }

            var roomsData = ScriptableObject.CreateInstance<RoomsData>();
            // 30 rooms, matching the 30 room buttons from Counts and the 30 tips.
            Set(roomsData, "_levels", Enumerable.Range(0, 30).Select(Room).ToArray());
            var tipsData = ScriptableObject.CreateInstance<TipsData>();
            // Tips are labelled from 1, so tip index 0 reads Room 1.
            Set(tipsData, "_tips", Enumerable.Range(1, 30).Select(i => $"Room {i}: look closer at the lock.").ToArray());
            var settings = ScriptableObject.CreateInstance<QuestboxSettings>();
            Set(settings, "_windows", windows);
            Set(settings, "_roomsData", roomsData);
            Set(settings, "_tipsData", tipsData);
            Set(settings, "_buttonSettings", new Widgets.Button.Settings { Click = new AudioClip { name = "button" } });
            Set(settings, "_musicSettings", new MusicPlayer.Settings { Music = new AudioClip { name = "music" }, Volume = 0.5f });
            Set(settings, "_audioSettings", new AudioPlayer.Settings { Volume = 1f });

            // The installer gets the room controller and UI root through its private fields.
            var installer = new GameObject("SceneContext").AddComponent<QuestboxInstaller>();
            Set(installer, "_roomController", _rooms);
            Set(installer, "_interface", _root);
            var context = installer.gameObject.AddComponent<SceneContext>();
            // The settings asset is the only ScriptableObject installer, and the QuestboxInstaller
            // is the only mono installer.
            Set(context, "_scriptableObjectInstallers", new ScriptableObjectInstaller[] { settings });
            Set(context, "_monoInstallers", new MonoInstaller[] { installer });
            // Returned without running; Main calls Run.
            return context;
        }

        /// <summary>
        /// Room i has a lock of Dialogs kind i % 8; room 0 also has a chest that gives a key.
        /// </summary>
        private static RoomScene Room(int index)
        {
            // Rooms are made like window prefabs, off the scene roots; each room's background name
            // equals its object name.
            var room = Prefab(typeof(RoomScene), "room" + index);
            Set(room, "_background", "room" + index);
            // Only room 0 has a second lock, the chest, so both must be open before that room
            // counts as complete.
            if (index == 0) Lock(room, "chest", Dialogs.Codelock, new Thing { Icon = "key" });
            Lock(room, "lock", (Dialogs)(index % 8), null);
            return (RoomScene)room;
        }

        private static void Lock(Component room, string name, Dialogs dialog, Thing thing)
        {
            // The trigger lives on a child named after the lock, for example room0/lock, which is
            // the path commands use to click it.
            var trigger = Child(name, room.transform).AddComponent<LockTrigger>();
            Set(trigger, "_dialog", dialog);
            Set(trigger, "_password", Password(dialog));
            // Only barley-break locks get an initialization string; all others get an empty one.
            Set(trigger, "_initialization", dialog == Dialogs.BarleyBreakLock ? BarleyBreakStart : "");
            Set(trigger, "_thing", thing);
        }

        private static Component Prefab(Type type, string name)
        {
            var go = new GameObject(name);
            // Takes the new object off the scene roots, so it is not part of the running scene.
            Scene.Roots.Remove(go);
            var component = go.AddComponent(type);
            Fill(component);
            return component;
        }

        /// <summary>
        /// Gives each serialized GameObject, component and clip field a part named after it.
        /// </summary>
        private static void Fill(Component owner)
        {
            if (owner is UISprite sprite) sprite.atlas = Atlas;
            // Walks from the concrete type up to, but not including, MonoBehaviour. DeclaredOnly
            // lists each level's fields once, which includes private base-class fields such as
            // PartsLock's _parts.
            for (var type = owner.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Child names drop the leading underscore, so _background becomes background.
                    var name = field.Name.TrimStart('_');
                    var fieldType = field.FieldType;
                    // The name lookup comes first, so a listed array is filled even without
                    // SerializeField.
                    if (Counts.TryGetValue(field.Name, out int count))
                    {
                        var parts = Array.CreateInstance(fieldType.GetElementType(), count);
                        for (int i = 0; i < count; i++) parts.SetValue(Part(fieldType.GetElementType(), name + i, owner.transform), i);
                        field.SetValue(owner, parts);
                    }
                    else if (field.IsDefined(typeof(SerializeField)) && typeof(UnityEngine.Object).IsAssignableFrom(fieldType))
                    {
                        field.SetValue(owner, Part(fieldType, name, owner.transform));
                    }
                }
            }
        }

        private static object Part(Type type, string name, Transform parent)
        {
            // Clips are assets, not children. The name joins the owner object's name and the field
            // name, for example button.clip.
            if (type == typeof(AudioClip)) return new AudioClip { name = parent.gameObject.name + "." + name };
            var go = Child(name, parent);
            if (type == typeof(GameObject)) return go;
            var component = go.AddComponent(type);
            // Recursing gives nested parts their own parts.
            Fill(component);
            return component;
        }

        private static GameObject Child(string name, Transform parent)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent);
            return go;
        }

        private static FieldInfo Field(object target, string name)
        {
            var type = target.GetType();
            while (type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic) == null) type = type.BaseType;
            return type.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
        }

        private static object Get(object target, string name) => Field(target, name).GetValue(target);

        private static void Set(object target, string name, object value) => Field(target, name).SetValue(target, value);

        /// <summary>
        /// Matches whole trailing path segments: the added slash lets lock match room0/lock but not
        /// room0/padlock. Returns the first active match in Scene order.
        /// </summary>
        public static GameObject Find(string path) => Scene.Components<Transform>().Select(t => t.gameObject)
            .FirstOrDefault(go => go.activeInHierarchy && ("/" + Path(go)).EndsWith("/" + path));

        private static string Path(GameObject go) => (go.transform.parent == null ? "" : Path(go.transform.parent.gameObject) + "/") + go.name;

        public static void Command(string line)
        {
            // Appending an empty word lets a one-word command such as show read words[1].
            var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Append("").ToArray();
            var target = Find(words[1]);
            // show needs no target. Every other command needs an active object, otherwise the
            // usage line is printed.
            if (words[0] == "show") Show();
            else if (target == null) Console.WriteLine("commands: click NAME, drag NAME X, show, quit; NAME an active object");
            else if (words[0] == "click") target.SendMessage("OnClick");
            else if (words[0] == "drag") target.GetComponent<IOnDragging>()?.OnDragging(new Vector2(float.Parse(words[2]), 0));
            // A frame runs after every line, the usage message included.
            Scene.Frame();
        }

        private static void Show()
        {
            // Only windows under UIRoot whose own active flag is set are printed.
            foreach (Transform window in _root.transform)
            {
                if (window.gameObject.activeSelf) Print(window.gameObject, "");
            }
            foreach (var room in Scene.Components<RoomScene>().Where(room => room.gameObject.activeInHierarchy))
            {
                // The background is the first UISprite under the room controller, printed next to
                // each active room.
                Console.WriteLine(room.gameObject.name + ", background " + _rooms.GetComponentInChildren<UISprite>().spriteName);
                foreach (var trigger in room.GetComponentsInChildren<LockTrigger>())
                {
                    // _dialog and _password are private, so they are read by reflection.
                    Console.WriteLine($"  {trigger.gameObject.name}: {Get(trigger, "_dialog")}, {(trigger.IsOpen ? "open" : "shut")} (clue {Get(trigger, "_password")})");
                }
            }
        }

        private static void Print(GameObject go, string indent)
        {
            var label = go.GetComponent<UILabel>();
            var sprite = go.GetComponent<UISprite>();
            var value = go.GetComponent<IValue>();
            var cell = go.GetComponent<ButtonBarleyBreak>();
            var position = go.transform.localPosition;
            // Values are printed with at most two decimals, so 0.5 prints as 0.5 and one third as
            // 0.33.
            Console.WriteLine(indent + go.name + (label != null ? $" \"{label.text}\"" : "") + (value != null ? $" {value.Value:0.##}" : "") + (cell != null ? $" #{cell.GetNumber()}" : "")
                + (sprite != null ? $" [{sprite.spriteName} {sprite.width}x{sprite.height}]" : "")
                + (position.x != 0 || position.y != 0 ? $" at {position.x},{position.y}" : ""));
            foreach (Transform child in go.transform)
            {
                // Inactive children are skipped together with everything below them.
                if (child.gameObject.activeSelf) Print(child.gameObject, indent + "  ");
            }
        }
    }
}
