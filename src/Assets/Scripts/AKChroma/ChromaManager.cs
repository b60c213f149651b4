/*
 * Lights Razer Chroma devices through ChromaAnimationAPI, with one named animation for each of six
 * device kinds. Awake starts the API and sets its asset path. If a KeyboardRemappingManager
 * exists, Awake also has every key remap repaint the keyboard. Start disables the component on
 * unsupported platforms; otherwise it creates the six animations and paints them. Every device
 * gets chromaColor's background color, and the keyboard can also show the highlight color on the
 * mapped keys plus Escape. Each paint closes the animation, writes the colors and plays it again.
 */
using Assets.Scripts.Manager;
using Assets.Scripts.ScriptableObjects;
using ChromaSDK;
using Rewired;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.AKChroma
{
    /// <summary>
    /// The Chroma manager.
    /// </summary>
    public class ChromaManager : Singleton<ChromaManager>
    {  
        /// <summary>
        /// Inspector-set palette read on every paint: background color, highlight color and the
        /// useHighlightColor switch.
        /// </summary>
        [SerializeField] private ChromaColor chromaColor;

        /// <summary>
        /// These names key every Create, Close, Fill, Update and Play call, so the create and load
        /// methods must use the same constant for each device.
        /// </summary>
        public static readonly string KEYBOARD_ANIMATION = "AK_Keyboard_Animation.chroma";
        public static readonly string CHROMA_LINK_ANIMATION = "AK_Chroma_Link_Animation.chroma";
        public static readonly string HEADSET_ANIMATION = "AK_Headset_Animation.chroma";
        public static readonly string KEYPAD_ANIMATION = "AK_Keypad_Animation.chroma";
        public static readonly string MOUSE_ANIMATION = "AK_Mouse_Animation.chroma";
        public static readonly string MOUSEPAD_ANIMATION = "AK_Mousepad_Animation.chroma";

        protected override void Awake()
        {
            base.Awake();
                        
            // Init comes first, and the path is set here in Awake so it is in place before Start
            // creates any animation by name.
            ChromaAnimationAPI.Init();
            ChromaSDK.ChromaAnimationAPI._sStreamingAssetPath = Application.streamingAssetsPath;
            
            // Unity's null check on the singleton; when it exists, each key remap reruns
            // LoadKeyboardColors so the highlighted keys follow the new mapping.
            if(KeyboardRemappingManager.Instance)
            {
                KeyboardRemappingManager.Instance.keyboardKeyMappedDelegate += LoadKeyboardColors;
            }
        }

        /// <summary>
        /// Creates the animations and loads the colors.
        /// </summary>
        private void Start()
        {
            // Returning here also skips creating and painting the animations.
            if(!ChromaAnimationAPI.IsPlatformSupported())
            {
                enabled = false;
                return;
            }
            
            CreateAnimations();
            LoadColors();
        }

        private void CreateAnimations()
        {
            // The middle argument lines up with CreateColorsArray: keyboard, keypad and mouse (1)
            // are sized there as grids, and ChromaLink, headset and mousepad (0) by LED count.
            ChromaAnimationAPI.CreateAnimation(KEYBOARD_ANIMATION, 1, 0);
            ChromaAnimationAPI.CreateAnimation(CHROMA_LINK_ANIMATION, 0, 0);
            ChromaAnimationAPI.CreateAnimation(HEADSET_ANIMATION, 0, 1);
            ChromaAnimationAPI.CreateAnimation(KEYPAD_ANIMATION, 1, 1);
            ChromaAnimationAPI.CreateAnimation(MOUSE_ANIMATION, 1, 2);
            ChromaAnimationAPI.CreateAnimation(MOUSEPAD_ANIMATION, 0, 2);
        }

        private void LoadColors()
        {
            LoadKeyboardColors();
            LoadDeviceColors(CHROMA_LINK_ANIMATION, ChromaAnimationAPI.Device.ChromaLink);
            LoadDeviceColors(HEADSET_ANIMATION, ChromaAnimationAPI.Device.Headset);
            LoadDeviceColors(KEYPAD_ANIMATION, ChromaAnimationAPI.Device.Keypad);
            LoadDeviceColors(MOUSE_ANIMATION, ChromaAnimationAPI.Device.Mouse);
            LoadDeviceColors(MOUSEPAD_ANIMATION, ChromaAnimationAPI.Device.Mousepad);
        }

        private void LoadKeyboardColors()
        {
            ChromaAnimationAPI.CloseAnimationName(KEYBOARD_ANIMATION);
            // Every frame starts as background, so unmapped keys, and all keys when highlighting
            // is off, keep the background color.
            ChromaAnimationAPI.FillColorAllFramesName(KEYBOARD_ANIMATION, ToRGB(chromaColor.backgroundColor));

            if(chromaColor.useHighlightColor)
            {             
                // The count comes from the array itself: three mapped keys plus Escape give four
                // Razer key values and a count of 4.
                int[] activeKeys = GetActiveKeys();
                ChromaAnimationAPI.SetKeysColorAllFramesName(KEYBOARD_ANIMATION, activeKeys, activeKeys.Length, ToRGB(chromaColor.highlightColor));
            }

            ChromaAnimationAPI.PlayAnimationName(KEYBOARD_ANIMATION, true);
        }

        /// <summary>
        /// Writes a single frame of background color as frame 0 with duration 1f and plays it. The
        /// device must be one that CreateColorsArray handles, or the array is null.
        /// </summary>
        private void LoadDeviceColors(string animation, ChromaAnimationAPI.Device device)
        {
            // Prepare the color array
            int[] colors = CreateColorsArray(device);
            for (int i = 0; i < colors.Length; ++i)
            {
                colors[i] = ToRGB(chromaColor.backgroundColor);
            }

            ChromaAnimationAPI.CloseAnimationName(animation);
            ChromaAnimationAPI.UpdateFrameName(animation, 0, 1f, colors, colors.Length);
            ChromaAnimationAPI.PlayAnimationName(animation, true);
        }

        private void OnApplicationQuit()
        {
            ChromaAnimationAPI.Uninit();
        }

        #region Private Functions

        // Gets the active keys
        private int[] GetActiveKeys()
        {
            // Get the key codes
            List<KeyboardKeyCode> keys = OptionsManager.KeyboardMap.GetKeysMapped();

            // Add ESC for pause
            keys.Add(KeyboardKeyCode.Escape);

            // Create the key array
            int[] keyArray = new int[keys.Count];
            // keys already holds the appended Escape, so there is one slot more than the mapped
            // keys.
            for (int i = 0, count = keys.Count; i < count; ++i)
            {
                // Set the key
                KeyboardKeyCode key = keys[i];

                // Must convert to Chroma key value
                keyArray[i] = ChromaAnimationAPI.GetKeyboardRazerKey(key);
            }

            return keyArray;
        }

        /// <summary>
        /// LED-strip devices get GetMaxLeds entries, and grid devices get columns times rows, so 22
        /// columns by 6 rows gives 132. Any other device returns null.
        /// </summary>
        private int[] CreateColorsArray(ChromaAnimationAPI.Device device)
        {
            int[] colors = null;
            switch (device)
            {
                case ChromaAnimationAPI.Device.ChromaLink:
                    colors = new int[ChromaAnimationAPI.GetMaxLeds(ChromaAnimationAPI.Device1D.ChromaLink)];
                    break;
                case ChromaAnimationAPI.Device.Headset:
                    colors = new int[ChromaAnimationAPI.GetMaxLeds(ChromaAnimationAPI.Device1D.Headset)];
                    break;
                case ChromaAnimationAPI.Device.Mousepad:
                    colors = new int[ChromaAnimationAPI.GetMaxLeds(ChromaAnimationAPI.Device1D.Mousepad)];
                    break;
                case ChromaAnimationAPI.Device.Keyboard:
                    colors = new int[ChromaAnimationAPI.GetMaxColumn(ChromaAnimationAPI.Device2D.Keyboard) * ChromaAnimationAPI.GetMaxRow(ChromaAnimationAPI.Device2D.Keyboard)];
                    break;
                case ChromaAnimationAPI.Device.Keypad:
                    colors = new int[ChromaAnimationAPI.GetMaxColumn(ChromaAnimationAPI.Device2D.Keypad) * ChromaAnimationAPI.GetMaxRow(ChromaAnimationAPI.Device2D.Keypad)];
                    break;
                case ChromaAnimationAPI.Device.Mouse:
                    colors = new int[ChromaAnimationAPI.GetMaxColumn(ChromaAnimationAPI.Device2D.Mouse) * ChromaAnimationAPI.GetMaxRow(ChromaAnimationAPI.Device2D.Mouse)];
                    break;
            }

            return colors;
        }

        private int ToRGB(Color color)
        {
            // Each 0 to 1 channel is scaled by 255 and rounded, so 0.5 becomes 127.5 and then 128.
            // Alpha is dropped, and out-of-range values are not clamped here.
            return ChromaAnimationAPI.GetRGB(Mathf.RoundToInt(255f * color.r), Mathf.RoundToInt(255f * color.g), Mathf.RoundToInt(255f * color.b));
        }

        #endregion Private Functions
    }
}
