/*
 * Base for left/right option pickers: horizontal moves step a wrapping index through a serialized
 * list of text/value pairs, write that pair's text into the TextMeshPro label, then call the
 * subclass's OnItemSelected. Depending on translateText, the label is either re-translated or only
 * given the translation font. It is also redrawn whenever TranslationManager announces a language
 * change; that subscription is added in Awake and removed in OnDestroy. Subclasses point the index
 * at a stored setting with UpdateCurrentItem and read the chosen pair with CurrentItem.
 */
using Assets.Scripts.Manager;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Assets.Scripts.UI {
    public abstract class AbstractCustomSelector : UnityEngine.UI.Selectable {

        /// <summary>
        /// text is what the label shows; value is what subclasses parse and match stored settings
        /// against.
        /// </summary>
        [System.Serializable]
        public struct TextValue {
            public string text;
            public string value;
        }

        [SerializeField]
        private bool translateText;

        /// <summary>
        /// Setting the list redraws the label at once using the current index, which is kept as it
        /// is.
        /// </summary>
        public List<TextValue> Items {
            get => items;
            set {
                items = value;
                TranslateItemText();
            }
        }

        [SerializeField]
        protected List<TextValue> items;

        protected Translator translator;

        private TextMeshProUGUI text;

        private OnSelectMakeSound sound;

        private int index;

        protected override void Awake() {
            base.Awake();
            translator = GetComponent<Translator>();
            text = GetComponent<TextMeshProUGUI>();
            sound = GetComponent<OnSelectMakeSound>();
            TranslationManager.Instance.updateLanguageDelegate += UpdateLanguage;
        }

        protected override void Start() {
            base.Start();
            //Do not want sound to trigger on awake
            UpdateItem(false);
        }

        protected override void OnDestroy() {
            TranslationManager.Instance.updateLanguageDelegate -= UpdateLanguage;
        }

        /// <summary>
        /// Only Left and Right change the item; other directions are left to the base navigation.
        /// </summary>
        public override void OnMove(AxisEventData eventData) {
            base.OnMove(eventData);
            if (eventData.moveDir == MoveDirection.Left) {
                PreviousItem();
            } else if (eventData.moveDir == MoveDirection.Right) {
                NextItem();
            }
        }

        /// <summary>
        /// Wraps past the last item back to the first, e.g. with 3 items index 2 becomes 0.
        /// </summary>
        private void NextItem() {
            index++;
            if (index > items.Count - 1) {
                index = 0;
            }

            UpdateItem(true);
        }

        /// <summary>
        /// Wraps below zero to the last item, e.g. with 3 items index 0 becomes 2.
        /// </summary>
        private void PreviousItem() {
            index--;
            if (index < 0) {
                index = items.Count - 1;
            }

            UpdateItem(true);
        }

        private void UpdateItem(bool playSound) {
            TranslateItemText();
            if (playSound && sound) {
                sound.OnSelect(null);
            }

            OnItemSelected();
        }

        /// <summary>
        /// Re-fetches the components if they are not cached yet, so this works even when reached
        /// before Awake.
        /// </summary>
        protected void TranslateItemText() {
            if (!translator) {
                translator = GetComponent<Translator>();
            }
            if (!text) {
                text = GetComponent<TextMeshProUGUI>();
            }

            text.text = items[index].text;

            if (translateText) {
                translator.RefreshKey();
                translator.Translate();
            } else {
                translator.SetTranslationFont();
            }
        }

        protected TextValue CurrentItem() {
            return items[index];
        }

        /// <summary>
        /// Leaves the index unchanged when no value matches; if several match, the last match wins.
        /// </summary>
        protected void UpdateCurrentItem(string value) {
            for (int i = 0; i < items.Count; i++) {
                if (items[i].value == value) {
                    index = i;
                }
            }
        }

        protected abstract void OnItemSelected();

        public void UpdateLanguage() {
            TranslateItemText();
        }
    }
}
