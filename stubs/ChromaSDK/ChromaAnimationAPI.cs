// Stand-in for the Razer Chroma SDK's animation API (ChromaSDK.ChromaAnimationAPI): animations by
// name for each device, filled with colours frame by frame and played. No device is driven; the
// animations are kept so a run or a test can read back the colours set, with the API's own read
// functions (GetKeyColorName, Get1DColorName, Get2DColorName, IsPlayingName, IsInitialized).
// The SDK files in src/ChromaSDK hold the rest.
using System.Collections.Generic;

namespace ChromaSDK
{
    public class ChromaAnimationAPI
    {
        public enum Device { ChromaLink, Headset, Keyboard, Keypad, Mouse, Mousepad }
        public enum Device1D { ChromaLink, Headset, Mousepad }
        public enum Device2D { Keyboard, Keypad, Mouse }

        private const int DeviceType1D = 0;
        private const int RzKeyInvalid = 0xFFFF;

        public static string _sStreamingAssetPath;

        private class Animation
        {
            public int Id, DeviceType, Device;
            public readonly List<int[]> Frames = new List<int[]>();
            public bool Playing;
        }

        private static readonly Dictionary<string, Animation> animations = new Dictionary<string, Animation>();
        private static int lastId = -1;
        private static bool initialized;

        static ChromaAnimationAPI()
        {
            UnityEngine.Runtime.Resetting += () =>
            {
                animations.Clear();
                lastId = -1;
                initialized = false;
            };
        }

        public static int Init()
        {
            initialized = true;
            return 0;
        }

        /// <summary>Stops every animation.</summary>
        public static int Uninit()
        {
            initialized = false;
            foreach (Animation animation in animations.Values) animation.Playing = false;
            return 0;
        }

        /// <summary>The stand-in device is there on every platform.</summary>
        public static bool IsPlatformSupported() => true;

        /// <summary>The colour as the SDK packs it: blue, green, red from the high byte down.</summary>
        public static int GetRGB(int red, int green, int blue) => (blue & 0xFF) << 16 | (green & 0xFF) << 8 | (red & 0xFF);

        public static int GetMaxLeds(Device1D device)
        {
            switch (device)
            {
                case Device1D.ChromaLink: return 5;
                case Device1D.Headset: return 5;
                case Device1D.Mousepad: return 15;
                default: return 0;
            }
        }

        public static int GetMaxRow(Device2D device)
        {
            switch (device)
            {
                case Device2D.Keyboard: return 6;
                case Device2D.Keypad: return 4;
                case Device2D.Mouse: return 9;
                default: return 0;
            }
        }

        public static int GetMaxColumn(Device2D device)
        {
            switch (device)
            {
                case Device2D.Keyboard: return 22;
                case Device2D.Keypad: return 5;
                case Device2D.Mouse: return 7;
                default: return 0;
            }
        }

        /// <summary>
        /// Creates the animation under that name, for deviceType 0 (device a Device1D) or 1 (device
        /// a Device2D), with one frame of black; this is what CloseAnimationName goes back to.
        /// </summary>
        public static int CreateAnimation(string path, int deviceType, int device)
        {
            var animation = new Animation { Id = ++lastId, DeviceType = deviceType, Device = device };
            animation.Frames.Add(new int[FrameSize(animation)]);
            animations[path] = animation;
            return animation.Id;
        }

        /// <summary>Stops the animation and drops its changes: it is loaded again as created.</summary>
        public static void CloseAnimationName(string path)
        {
            if (!animations.TryGetValue(path, out Animation animation)) return;
            animation.Playing = false;
            animation.Frames.Clear();
            animation.Frames.Add(new int[FrameSize(animation)]);
        }

        public static void FillColorAllFramesName(string path, int color)
        {
            if (!animations.TryGetValue(path, out Animation animation)) return;
            foreach (int[] frame in animation.Frames)
            {
                for (int i = 0; i < frame.Length; i++) frame[i] = color;
            }
        }

        /// <summary>Keyboard animations only; a key off the grid is skipped.</summary>
        public static void SetKeysColorAllFramesName(string path, int[] rzkeys, int keyCount, int color)
        {
            if (!animations.TryGetValue(path, out Animation animation) || animation.DeviceType == DeviceType1D
                || animation.Device != (int)Device2D.Keyboard) return;
            foreach (int[] frame in animation.Frames)
            {
                for (int i = 0; i < keyCount; i++)
                {
                    int index = KeyIndex(rzkeys[i]);
                    if (index >= 0) frame[index] = color;
                }
            }
        }

        /// <summary>Sets the colours of an existing frame; the frame's id, or -1 if there is none.</summary>
        public static int UpdateFrameName(string path, int frameIndex, float duration, int[] colors, int length)
        {
            if (!animations.TryGetValue(path, out Animation animation) || frameIndex < 0 || frameIndex >= animation.Frames.Count) return -1;
            int[] frame = animation.Frames[frameIndex];
            System.Array.Copy(colors, frame, System.Math.Min(System.Math.Min(length, colors.Length), frame.Length));
            return animation.Id;
        }

        public static void PlayAnimationName(string path, bool loop)
        {
            if (animations.TryGetValue(path, out Animation animation)) animation.Playing = true;
        }

        /// <summary>
        /// The keyboard grid's key code for a key, RZKEY style: (row &lt;&lt; 8) | column; 0xFFFF for a
        /// key the grid doesn't have.
        /// </summary>
        public static int GetKeyboardRazerKey(Rewired.KeyboardKeyCode key) =>
            RazerKeys.TryGetValue(key.ToString(), out int rzkey) ? rzkey : RzKeyInvalid;

        // The stand-in's recording, read back with the API's own read functions.

        public static bool IsInitialized() => initialized;

        public static bool IsPlayingName(string path) => animations.TryGetValue(path, out Animation animation) && animation.Playing;

        /// <summary>A keyboard colour by RZKEY; -1 where there is no such frame or key.</summary>
        public static int GetKeyColorName(string path, int frameId, int rzkey) => Get2DColorName(path, frameId, rzkey >> 8, rzkey & 0xFF);

        /// <summary>A 2D device's colour; -1 where there is no such frame or cell.</summary>
        public static int Get2DColorName(string path, int frameId, int row, int column)
        {
            if (!animations.TryGetValue(path, out Animation animation) || animation.DeviceType == DeviceType1D) return -1;
            int columns = GetMaxColumn((Device2D)animation.Device);
            if (row < 0 || row >= GetMaxRow((Device2D)animation.Device) || column < 0 || column >= columns) return -1;
            return Color(animation, frameId, row * columns + column);
        }

        /// <summary>A 1D device's colour; -1 where there is no such frame or LED.</summary>
        public static int Get1DColorName(string path, int frameId, int led)
        {
            if (!animations.TryGetValue(path, out Animation animation) || animation.DeviceType != DeviceType1D) return -1;
            return Color(animation, frameId, led);
        }

        private static int Color(Animation animation, int frameId, int index)
        {
            if (frameId < 0 || frameId >= animation.Frames.Count) return -1;
            int[] frame = animation.Frames[frameId];
            return index >= 0 && index < frame.Length ? frame[index] : -1;
        }

        private static int FrameSize(Animation animation) => animation.DeviceType == DeviceType1D
            ? GetMaxLeds((Device1D)animation.Device)
            : GetMaxRow((Device2D)animation.Device) * GetMaxColumn((Device2D)animation.Device);

        private static int KeyIndex(int rzkey)
        {
            int row = rzkey >> 8, column = rzkey & 0xFF;
            int columns = GetMaxColumn(Device2D.Keyboard);
            return row >= 0 && row < GetMaxRow(Device2D.Keyboard) && column < columns ? row * columns + column : -1;
        }

        // The keyboard grid: each row lists the key names (the input library's KeyboardKeyCode
        // names) by column; null where a column has no key of those names.
        private static readonly string[][] KeyboardGrid =
        {
            new[] { null, "Escape", null, "F1", "F2", "F3", "F4", "F5", "F6", "F7", "F8", "F9", "F10", "F11", "F12",
                "Print", "ScrollLock", "Pause" },
            new[] { null, "BackQuote", "Alpha1", "Alpha2", "Alpha3", "Alpha4", "Alpha5", "Alpha6", "Alpha7", "Alpha8",
                "Alpha9", "Alpha0", "Minus", "Equals", "Backspace", "Insert", "Home", "PageUp", "Numlock",
                "KeypadDivide", "KeypadMultiply", "KeypadMinus" },
            new[] { null, "Tab", "Q", "W", "E", "R", "T", "Y", "U", "I", "O", "P", "LeftBracket", "RightBracket",
                "Backslash", "Delete", "End", "PageDown", "Keypad7", "Keypad8", "Keypad9", "KeypadPlus" },
            new[] { null, "CapsLock", "A", "S", "D", "F", "G", "H", "J", "K", "L", "Semicolon", "Quote", null,
                "Return", null, null, null, "Keypad4", "Keypad5", "Keypad6" },
            new[] { null, "LeftShift", null, "Z", "X", "C", "V", "B", "N", "M", "Comma", "Period", "Slash", null,
                "RightShift", null, "UpArrow", null, "Keypad1", "Keypad2", "Keypad3", "KeypadEnter" },
            new[] { null, "LeftControl", "LeftWindows", "LeftAlt", null, null, null, "Space", null, null, null,
                "RightAlt", null, "Menu", "RightControl", "LeftArrow", "DownArrow", "RightArrow", null, "Keypad0",
                "KeypadPeriod" },
        };

        private static readonly Dictionary<string, int> RazerKeys = BuildRazerKeys();

        private static Dictionary<string, int> BuildRazerKeys()
        {
            var keys = new Dictionary<string, int>();
            for (int row = 0; row < KeyboardGrid.Length; row++)
            {
                for (int column = 0; column < KeyboardGrid[row].Length; column++)
                {
                    if (KeyboardGrid[row][column] != null) keys[KeyboardGrid[row][column]] = row << 8 | column;
                }
            }

            return keys;
        }
    }
}
