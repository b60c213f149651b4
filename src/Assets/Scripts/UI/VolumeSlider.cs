/*
 * Binds a UI slider to one of the three volume settings in OptionsManager, chosen by type. Start
 * copies the stored value into the slider. Each value change writes the converted value back,
 * shows it in the preview text and plays the select sound, except for the change that Start itself
 * causes.
 */
using System;

using Assets.Scripts.Model;

using OptionsManager = Assets.Scripts.Manager.OptionsManager;

using TMPro;

using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI
{
    public class VolumeSlider : MonoBehaviour
    {
        [SerializeField]
        private AudioVolumeType type;

        [SerializeField]
        private TextMeshProUGUI previewText;

        private Slider slider;
        private OnSelectMakeSound sound;
        private bool ignoreNextSound;

        private void Awake()
        {
            slider = GetComponent<Slider>();
            // The listener is added in Awake, so the value set in Start raises it.
            slider.onValueChanged.AddListener(UpdateVolume);
            sound = GetComponent<OnSelectMakeSound>();
        }

        private void Start()
        {
            switch (this.type)
            {
                case AudioVolumeType.Master:
                    // The flag is set only when the value differs, because assigning an equal
                    // value raises no change event and the flag would otherwise silence the
                    // player's first change.
                    if (slider.value != OptionsManager.MasterVolume)
                    {
                        ignoreNextSound = true;
                        slider.value = OptionsManager.MasterVolume;
                    }
                    break;
                case AudioVolumeType.Music:
                    if (slider.value != OptionsManager.MusicVolume)
                    {
                        ignoreNextSound = true;
                        slider.value = OptionsManager.MusicVolume;
                    }
                    break;
                case AudioVolumeType.Sfx:
                    if (slider.value != OptionsManager.SfxVolume)
                    {
                        ignoreNextSound = true;
                        slider.value = OptionsManager.SfxVolume;
                    }
                    break;
            }
        }

        private void UpdateVolume(float sliderValue)
        {
            switch (this.type)
            {
                case AudioVolumeType.Master:
                    // Convert.ToInt32 rounds to the nearest integer, with ties going to even: 2.5
                    // becomes 2 and 3.5 becomes 4.
                    OptionsManager.MasterVolume = Convert.ToInt32(sliderValue);
                    break;
                case AudioVolumeType.Music:
                    OptionsManager.MusicVolume = Convert.ToInt32(sliderValue);
                    break;
                case AudioVolumeType.Sfx:
                    OptionsManager.SfxVolume = Convert.ToInt32(sliderValue);
                    break;
            }

            // The preview shows the float as received, not the converted integer.
            previewText.text = sliderValue.ToString();

            if (ignoreNextSound)
            {
                ignoreNextSound = false;
                return;
            }

            // Passes null as the event data.
            sound.OnSelect(null);
        }
    }
}
