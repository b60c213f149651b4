/*
 * Language picker that hides languages KoreanMode.CurrentLanguages does not offer during play,
 * shows the stored language on enable, and writes each selection to OptionsManager.Language.
 */
using Assets.Scripts.Manager;
using Assets.Scripts.Translation;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.Scripts.UI {
    public class LanguageSelector : AbstractCustomSelector {
        protected override void Awake() {
            List<TextValue> unavailableItems = new List<TextValue>();
            base.Awake();

            // Filtering runs only in play mode, so the serialized list is not trimmed outside it.
            if (Application.isPlaying) {
                foreach (TextValue item in items) {
                    if (!KoreanMode.CurrentLanguages().Contains((SystemLanguage)Enum.Parse(typeof(SystemLanguage), item.value))) {
                        unavailableItems.Add(item);
                    }
                }
                // Removal happens in a second loop because removing from items while enumerating
                // it would throw.
                foreach (TextValue item in unavailableItems) {
                    items.Remove(item);
                }
            }
        }

        protected override void OnEnable() {
            base.OnEnable();
            UpdateCurrentItem(OptionsManager.Language.ToString());
        }

        protected override void OnItemSelected() {
            OptionsManager.Language = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), CurrentItem().value);
        }
    }
}
