// Stand-in for the input library (Rewired): players, their keyboard maps, actions answered from
// the keys the host feeds each frame, controllers (the keyboard, and gamepads the host connects
// only for their vibration motors), and InputMapper, which listens for the next allowed key and
// binds it. The actions and default keys are the game's data, handed in by the scene's
// InputManager (Data.cs).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Rewired
{
    /// <summary>
    /// Only Keyboard is defined in this stub; Rewired also has Joystick, Mouse and Custom types.
    /// </summary>
    public enum ControllerType
    {
        Keyboard
    }

    public enum AxisRange
    {
        Full,
        Negative
    }

    public enum Pole
    {
        Positive,
        Negative
    }

    public struct ControllerPollingInfo
    {
        public KeyboardKeyCode keyboardKey { get; internal set; }
    }

    public delegate void PlayerActiveControllerChangedDelegate(Player player, Controller controller);

    public class InputAction
    {
        public InputAction(int id, string name)
        {
            this.id = id;
            this.name = name;
        }

        public int id { get; }
        public string name { get; }
    }

    public class ActionElementMap
    {
        public ActionElementMap(int actionId, KeyboardKeyCode keyboardKeyCode, Pole axisContribution)
        {
            this.actionId = actionId;
            this.keyboardKeyCode = keyboardKeyCode;
            this.axisContribution = axisContribution;
        }

        public int actionId { get; }
        public KeyboardKeyCode keyboardKeyCode { get; internal set; }
        public Pole axisContribution { get; }
    }

    public class ControllerMap
    {
        private readonly List<ActionElementMap> maps = new List<ActionElementMap>();

        public IEnumerable<ActionElementMap> AllMaps => maps;
        public IEnumerable<ActionElementMap> ElementMapsWithAction(int actionId) => maps.Where(m => m.actionId == actionId);
        public void ClearElementMaps() => maps.Clear();
        public void CreateElementMap(int actionId, Pole axisContribution, KeyboardKeyCode keyCode) => maps.Add(new ActionElementMap(actionId, keyCode, axisContribution));
    }

    public class Controller
    {
        public string name { get; internal set; }
    }

    public class Keyboard : Controller
    {
    }

    public class Joystick : Controller
    {
        private readonly float[] motorLevels;

        internal Joystick(string name, int motors)
        {
            this.name = name;
            motorLevels = new float[motors];
        }

        public bool supportsVibration => vibrationMotorCount > 0;
        public int vibrationMotorCount => motorLevels.Length;

        /// <summary>Levels from 0 to 1; a motor the joystick doesn't have is ignored.</summary>
        public void SetVibration(int motorIndex, float motorLevel)
        {
            if (motorIndex >= 0 && motorIndex < motorLevels.Length) motorLevels[motorIndex] = Mathf.Clamp01(motorLevel);
        }

        public float GetVibration(int motorIndex) => motorIndex >= 0 && motorIndex < motorLevels.Length ? motorLevels[motorIndex] : 0;
    }

    public class Player
    {
        /// <summary>Seconds between two presses that count as a double press, and a hold that counts as a long press.</summary>
        private const float DoublePressTime = 0.3f, LongPressTime = 1f;
        private readonly Dictionary<int, float> current = new Dictionary<int, float>();
        private readonly Dictionary<int, float> previous = new Dictionary<int, float>();
        private readonly Dictionary<int, float> pressedAt = new Dictionary<int, float>();
        private readonly Dictionary<int, float> lastPressedAt = new Dictionary<int, float>();
        private readonly HashSet<string> unknownActions = new HashSet<string>();

        internal Player(int id)
        {
            this.id = id;
            controllers = new ControllerHelper(this);
        }

        public int id { get; }
        public ControllerHelper controllers { get; }

        internal void Update(float now)
        {
            previous.Clear();
            foreach (var pair in current) previous[pair.Key] = pair.Value;
            current.Clear();
            foreach (ActionElementMap map in controllers.keyboardMap.AllMaps)
            {
                if (!KeyState.Held(map.keyboardKeyCode)) continue;
                current.TryGetValue(map.actionId, out float value);
                current[map.actionId] = value + (map.axisContribution == Pole.Negative ? -1 : 1);
            }
            foreach (int action in current.Keys.ToList())
            {
                current[action] = Mathf.Clamp(current[action], -1, 1);
                if (Value(previous, action) == 0 && Value(current, action) != 0)
                {
                    if (pressedAt.TryGetValue(action, out float last)) lastPressedAt[action] = last;
                    pressedAt[action] = now;
                }
            }
            if (KeyState.AnyDown()) controllers.SetActive(controllers.keyboard);
        }

        private static float Value(Dictionary<int, float> values, int action) => values.TryGetValue(action, out float v) ? v : 0;

        private int Action(string actionName)
        {
            InputAction action = ReInput.mapping.Actions.FirstOrDefault(a => a.name == actionName);
            if (action != null) return action.id;
            if (unknownActions.Add(actionName)) Debug.LogError("Rewired: the action \"" + actionName + "\" does not exist.");
            return -1;
        }

        public float GetAxis(string actionName) => Value(current, Action(actionName));
        public bool GetButton(string actionName) => Value(current, Action(actionName)) != 0;

        public bool GetButtonDown(string actionName)
        {
            int action = Action(actionName);
            return Value(current, action) != 0 && Value(previous, action) == 0;
        }

        public bool GetButtonUp(string actionName)
        {
            int action = Action(actionName);
            return Value(current, action) == 0 && Value(previous, action) != 0;
        }

        public bool GetButtonDoublePressDown(string actionName)
        {
            int action = Action(actionName);
            return GetButtonDown(actionName) && lastPressedAt.TryGetValue(action, out float last) && pressedAt[action] - last <= DoublePressTime;
        }

        /// <summary>True on the frame the button has been held for the long-press time.</summary>
        public bool GetButtonLongPressDown(string actionName)
        {
            int action = Action(actionName);
            if (!GetButton(actionName) || !pressedAt.TryGetValue(action, out float since)) return false;
            float held = KeyState.Now - since;
            return held >= LongPressTime && held - KeyState.LastFrameTime < LongPressTime;
        }

        public bool GetAnyButtonDown() => KeyState.AnyDown();

        public class ControllerHelper
        {
            private readonly Player player;
            private readonly List<PlayerActiveControllerChangedDelegate> listeners = new List<PlayerActiveControllerChangedDelegate>();
            internal readonly Keyboard keyboard = new Keyboard { name = "Keyboard" };
            internal readonly ControllerMap keyboardMap = new ControllerMap();
            internal readonly List<Joystick> joysticks = new List<Joystick>();
            private Controller lastActive;

            internal ControllerHelper(Player player)
            {
                this.player = player;
                maps = new MapHelper(this);
            }

            public MapHelper maps { get; }
            public IEnumerable<Controller> Controllers => new Controller[] { keyboard }.Concat(joysticks);
            public IEnumerable<Joystick> Joysticks => joysticks;
            public Controller GetLastActiveController() => lastActive;
            public T GetLastActiveController<T>() where T : Controller => lastActive as T;
            public void AddLastActiveControllerChangedDelegate(PlayerActiveControllerChangedDelegate callback) => listeners.Add(callback);
            public void RemoveLastActiveControllerChangedDelegate(PlayerActiveControllerChangedDelegate callback) => listeners.Remove(callback);

            internal void SetActive(Controller controller)
            {
                if (lastActive == controller) return;
                lastActive = controller;
                foreach (PlayerActiveControllerChangedDelegate listener in listeners.ToList()) listener(player, controller);
            }

            public class MapHelper
            {
                private readonly ControllerHelper helper;

                internal MapHelper(ControllerHelper helper) { this.helper = helper; }

                /// <summary>
                /// The type is ignored and the single keyboard map always comes back, whereas
                /// Rewired returns the player's maps for the given controller type.
                /// </summary>
                public IEnumerable<ControllerMap> GetAllMaps(ControllerType controllerType) => new[] { helper.keyboardMap };
            }
        }
    }

    /// <summary>The keys the host holds or presses; a press lasts one frame.</summary>
    internal static class KeyState
    {
        private static readonly HashSet<KeyboardKeyCode> held = new HashSet<KeyboardKeyCode>();
        private static readonly HashSet<KeyboardKeyCode> taps = new HashSet<KeyboardKeyCode>();
        private static HashSet<KeyboardKeyCode> current = new HashSet<KeyboardKeyCode>();
        private static HashSet<KeyboardKeyCode> previous = new HashSet<KeyboardKeyCode>();
        internal static float Now, LastFrameTime;

        internal static void Hold(KeyboardKeyCode key) => held.Add(key);
        internal static void Release(KeyboardKeyCode key) => held.Remove(key);
        internal static void Press(KeyboardKeyCode key) => taps.Add(key);
        internal static bool Held(KeyboardKeyCode key) => current.Contains(key);
        internal static bool AnyDown() => current.Any(k => !previous.Contains(k));
        internal static IEnumerable<KeyboardKeyCode> HeldKeys() => current.ToList();
        internal static IEnumerable<KeyboardKeyCode> DownKeys() => current.Where(k => !previous.Contains(k)).ToList();

        internal static void BeginFrame(float now)
        {
            LastFrameTime = now - Now;
            Now = now;
            previous = current;
            current = new HashSet<KeyboardKeyCode>(held.Concat(taps));
            taps.Clear();
        }

        internal static void Reset()
        {
            held.Clear();
            taps.Clear();
            current.Clear();
            previous.Clear();
        }
    }

    public static class ReInput
    {
        private static readonly List<Player> allPlayers = new List<Player>();
        private static readonly List<InputAction> actions = new List<InputAction>();
        private static readonly List<ActionElementMap> defaultKeyboardMap = new List<ActionElementMap>();

        public static PlayerHelper players { get; } = new PlayerHelper();
        public static MappingHelper mapping { get; } = new MappingHelper();

        /// <summary>Sets up the actions and each player's keyboard map from the game's data.</summary>
        internal static void Initialize(Data.UserData data)
        {
            actions.Clear();
            actions.AddRange(data.actions);
            defaultKeyboardMap.Clear();
            defaultKeyboardMap.AddRange(data.keyboardMap);
            foreach (Player player in allPlayers) SetDefaultMaps(player);
        }

        private static void SetDefaultMaps(Player player)
        {
            player.controllers.keyboardMap.ClearElementMaps();
            foreach (ActionElementMap map in defaultKeyboardMap)
            {
                player.controllers.keyboardMap.CreateElementMap(map.actionId, map.axisContribution, map.keyboardKeyCode);
            }
        }

        private static Player Get(int id)
        {
            Player player = allPlayers.FirstOrDefault(p => p.id == id);
            if (player == null && id == 0)
            {
                player = new Player(0);
                SetDefaultMaps(player);
                allPlayers.Add(player);
            }
            return player;
        }

        internal static void BeginFrame()
        {
            KeyState.BeginFrame(Runtime.unscaledTime);
            foreach (Player player in allPlayers) player.Update(Runtime.unscaledTime);
            InputMapper.PollAll();
        }

        internal static void Reset()
        {
            KeyState.Reset();
            allPlayers.Clear();
            actions.Clear();
            defaultKeyboardMap.Clear();
            InputMapper.StopAll();
        }

        public class PlayerHelper
        {
            public Player GetPlayer(int playerId) => Get(playerId);
            /// <summary>
            /// Only player 0 is listed here, made on first use; Rewired lists every player set up
            /// in its input manager.
            /// </summary>
            public IList<Player> Players => new List<Player> { Get(0) };
        }

        public class MappingHelper
        {
            public IEnumerable<InputAction> Actions => actions;
        }
    }

    public class InputMapper
    {
        private static readonly List<InputMapper> listening = new List<InputMapper>();
        private Context context;
        private float startedAt;

        public Options options { get; } = new Options();
        public event Action<InputMappedEventData> InputMappedEvent;
        public event Action<StoppedEventData> StoppedEvent;

        public bool Start(Context mappingContext)
        {
            if (mappingContext?.controllerMap == null) return false;
            context = mappingContext;
            startedAt = Runtime.unscaledTime;
            if (!listening.Contains(this)) listening.Add(this);
            return true;
        }

        public void Stop()
        {
            if (!listening.Remove(this)) return;
            StoppedEvent?.Invoke(new StoppedEventData());
        }

        private static bool IsModifier(KeyboardKeyCode key) =>
            key >= KeyboardKeyCode.RightShift && key <= KeyboardKeyCode.RightWindows || key == KeyboardKeyCode.AltGr;

        /// <summary>Binds the first key pressed this frame that the options allow, then stops.</summary>
        private void Poll()
        {
            if (options.timeout > 0 && Runtime.unscaledTime - startedAt >= options.timeout)
            {
                Stop();
                return;
            }
            bool modifierHeld = KeyState.HeldKeys().Any(IsModifier);
            foreach (KeyboardKeyCode key in KeyState.DownKeys())
            {
                if (IsModifier(key) ? !options.allowKeyboardModifierKeyAsPrimary : modifierHeld && !options.allowKeyboardKeysWithModifiers) continue;
                if (options.isElementAllowedCallback != null && !options.isElementAllowedCallback(new ControllerPollingInfo { keyboardKey = key })) continue;
                ActionElementMap map = context.actionElementMapToReplace;
                if (map != null) map.keyboardKeyCode = key;
                else
                {
                    context.controllerMap.CreateElementMap(context.actionId, context.actionRange == AxisRange.Negative ? Pole.Negative : Pole.Positive, key);
                    map = context.controllerMap.ElementMapsWithAction(context.actionId).Last();
                }
                InputMappedEvent?.Invoke(new InputMappedEventData { actionElementMap = map });
                Stop();
                return;
            }
        }

        internal static void PollAll()
        {
            foreach (InputMapper mapper in listening.ToList()) mapper.Poll();
        }

        internal static void StopAll() => listening.Clear();

        public class Context
        {
            public int actionId { get; set; }
            public ControllerMap controllerMap { get; set; }
            public AxisRange actionRange { get; set; }
            public ActionElementMap actionElementMapToReplace { get; set; }
        }

        public class Options
        {
            public bool allowKeyboardKeysWithModifiers { get; set; } = true;
            public bool allowKeyboardModifierKeyAsPrimary { get; set; }
            /// <summary>
            /// checkForConflicts, the hold duration and the mouse-axis flags are never read in this
            /// stub. Rewired uses them while mapping: it checks for conflicts, and a modifier held
            /// that long is mapped as the primary key.
            /// </summary>
            public bool checkForConflicts { get; set; } = true;
            public float holdDurationToMapKeyboardModifierKeyAsPrimary { get; set; } = 1;
            public bool ignoreMouseXAxis { get; set; }
            public bool ignoreMouseYAxis { get; set; }
            public Predicate<ControllerPollingInfo> isElementAllowedCallback { get; set; }
            public float timeout { get; set; } = 5;
        }

        public class InputMappedEventData
        {
            public ActionElementMap actionElementMap { get; internal set; }
        }

        public class StoppedEventData
        {
        }
    }
}

namespace Rewired.Dev
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ActionIdFieldInfo : Attribute
    {
        public string categoryName { get; set; }
        public string friendlyName { get; set; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class PlayerIdFieldInfo : Attribute
    {
        public string friendlyName { get; set; }
    }
}
