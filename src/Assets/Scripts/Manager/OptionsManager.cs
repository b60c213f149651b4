/*
 * Holds the game's settings in static fields and pushes every change out. Setting Diet, Language
 * or a volume stores the value and immediately applies it to EndOfLevel objects, to the
 * TranslationManager and dialogue character set, or to the AudioManager. Each scene's
 * OptionsManager reapplies them on Start, after Awake fills in a default language. Vsync is read
 * from and written to PlayerPrefs rather than a static field.
 */
using UnityEngine;
using Assets.Scripts.Translation;
using Rewired;
using System;
using System.Collections.Generic;
using UnityEngine.Rendering;

namespace Assets.Scripts.Manager
{
    public class OptionsManager : MonoBehaviour
    {
        /// <summary>
        /// Languages that switch ClassicDialogueBox to the ASIAN character set. Every other
        /// language uses LATIN.
        /// </summary>
        private static List<SystemLanguage> asianLanguages = new() { SystemLanguage.Japanese, SystemLanguage.Korean, SystemLanguage.ChineseSimplified };
        private static Diet diet;
        private static SystemLanguage? language;
        private static int masterVolume;
        private static int musicVolume;
        private static int sfxVolume;
        private static bool assistedControls;
        public static bool Vibration { get; set; }
        public static bool InfiniteLives { get; set; }
        public static bool GameCompleted { get; set; }
        public static bool AssistedCollision { get; set; }
        public static bool AssistedControls
        {
            get => assistedControls;
            set
            {
                assistedControls = value;
                // Also applies the flag to the current movement controller when one is found.
                AKUtils.AlexMovementController()?.SetAssistedMovement(assistedControls);
            }
        }
        public static KeyboardMap KeyboardMap { get; set; }
        public static bool Vsync
        {
            // The default of 1 means vsync is on when no value has been saved.
            get => PlayerPrefs.GetInt("vsync", 1) == 1;
            set
            {
                QualitySettings.vSyncCount = value ? 1 : 0;
                PlayerPrefs.SetInt("vsync", value ? 1 : 0);
            }
        }
        private void Awake()
        {
            if (!language.HasValue)
            {
                language = DefaultLanguage();
            }
        }

        private void Start()
        {
            // Diet is applied only outside classic mode, or when no ModeSwapManager exists.
            if (!ModeSwapManager.Instance || !ModeSwapManager.Instance.classicMode)
            {
                UpdateDiet();
            }
            UpdateLanguage();
            UpdateVolume();
            QualitySettings.vSyncCount = Vsync ? 1 : 0;
        }

        public static Diet Diet 
        {
            get => diet;
            set
            {
                diet = value;
                UpdateDiet();
            }
        }

        public static SystemLanguage Language 
        { 
            get
            {
                if (!language.HasValue)
                {
                    language = DefaultLanguage();
                }
                return language.Value;
            }
            set
            {
                language = value;
                UpdateLanguage();
            }
        }

        public static int MasterVolume
        {
            get => masterVolume;
            set
            {
                masterVolume = value;
                UpdateVolume();
            }
        }

        public static int MusicVolume
        {
            get => musicVolume;
            set
            {
                musicVolume = value;
                UpdateVolume();
            }
        }

        public static int SfxVolume
        {
            get => sfxVolume;
            set
            {
                sfxVolume = value;
                UpdateVolume();
            }
        }

        private static void UpdateDiet()
        {
            // FindObjectsOfTypeAll also returns inactive objects, so disabled EndOfLevel objects
            // receive the diet as well.
            EndOfLevel[] endOfLevels = Resources.FindObjectsOfTypeAll<EndOfLevel>();
            foreach (EndOfLevel endOfLevel in endOfLevels)
            {
                endOfLevel.UpdateDiet(diet);
            }
        }

        private static void UpdateLanguage()
        {
            // Without a TranslationManager only the stored value changes. A later OptionsManager
            // Start applies it.
            if (TranslationManager.Instance)
            {
                TranslationManager.Instance.ChangeLanguage(language.Value);
                

                if (asianLanguages.Contains(language.Value))
                {
                    ClassicDialogueBox.SetCharacterSet(ClassicDialogueBox.CharacterSet.ASIAN);
                }
                else
                {
                    ClassicDialogueBox.SetCharacterSet(ClassicDialogueBox.CharacterSet.LATIN);
                }
            }
        }

        public static void LoadDefaultData()
        {
            // Diet and language are written to the fields directly, so no update runs for them.
            // Each volume setter calls UpdateVolume, so the mixer is set three times.
            diet = Diet.Onigiri;
            language = DefaultLanguage();
            MasterVolume = 10;
            MusicVolume = 10;
            SfxVolume = 10;
            Vibration = true;
            GameCompleted = false;
            InfiniteLives = false;
            AssistedCollision = false;
            AssistedControls = false;
            KeyboardMap = new KeyboardMap();
        }

        private static void UpdateVolume()
        {
            if (AudioManager.Instance)
            {
                AudioManager.Instance.SetVolume(MasterVolume, MusicVolume, SfxVolume);
            }
        }

        private static SystemLanguage DefaultLanguage()
        {
            // Worked cases: system Chinese gives ChineseSimplified, and system Spanish is in the
            // main list and is kept. Korean is kept only when Korean mode is on, and any other
            // language falls back to English. Every case except Chinese needs KoreanMode's lists
            // to exist already.
            return Application.systemLanguage switch
            {
                SystemLanguage.Chinese => SystemLanguage.ChineseSimplified,
                _ when KoreanMode.CurrentLanguages().Contains(Application.systemLanguage) => Application.systemLanguage,
                _ => SystemLanguage.English,
            };
        }
    }
}
