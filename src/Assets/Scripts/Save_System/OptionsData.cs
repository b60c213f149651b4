/*
 * Serializable snapshot of the player's options: diet, language, three volume levels, a completion
 * flag, vibration, assist toggles and the keyboard map. The copy constructor and Equals let a
 * caller keep a copy and later compare it with the current values field by field.
 */
using System;
using Assets.Scripts.Model;
using UnityEngine;

namespace Assets.Scripts.Save_System
{
    [Serializable]
    public class OptionsData
    {
        public Diet diet;
        public SystemLanguage language;
        /// <summary>
        /// Volumes are whole numbers; VolumeSlider converts its float values with Convert.ToInt32
        /// before storing them.
        /// </summary>
        public int masterVolume;
        public int musicVolume;
        public int sfxVolume;
        public bool gameCompleted;
        public bool vibration;
        public bool infiniteLives;
        public bool assistedCollision;
        public bool assistedControls;
        public KeyboardMap keyboardMap;

        public OptionsData()
        {
        }

        /// <summary>
        /// Copies every field; the keyboard map is built anew through the KeyboardMap copy
        /// constructor, so the copy holds a different KeyboardMap instance than the source.
        /// </summary>
        public OptionsData(OptionsData options)
        {
            diet = options.diet;
            language = options.language;
            masterVolume = options.masterVolume;
            musicVolume = options.musicVolume;
            sfxVolume = options.sfxVolume;
            gameCompleted = options.gameCompleted;
            vibration = options.vibration;
            infiniteLives = options.infiniteLives;
            assistedCollision = options.assistedCollision;
            assistedControls = options.assistedControls;
            keyboardMap = new KeyboardMap(options.keyboardMap);
        }

        /// <summary>
        /// Overload taking OptionsData, not an override of object.Equals; it compares all eleven
        /// fields, using KeyboardMap.Equals for the map. A null otherData, or a null keyboardMap on
        /// this object, throws.
        /// </summary>
        public bool Equals(OptionsData otherData)
        {
            return diet == otherData.diet &&
                   language == otherData.language &&
                   masterVolume == otherData.masterVolume &&
                   musicVolume == otherData.musicVolume &&
                   sfxVolume == otherData.sfxVolume &&
                   gameCompleted == otherData.gameCompleted &&
                   vibration == otherData.vibration &&
                   infiniteLives == otherData.infiniteLives &&
                   assistedCollision == otherData.assistedCollision &&
                   assistedControls == otherData.assistedControls&&
                   keyboardMap.Equals(otherData.keyboardMap);
        }
    }
}
