/*
 * Forwards select and deselect events from this object to each listed OnSelectChangeTextColor, so
 * other elements change their text color along with this one's focus.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.UI {
    public class ExternalTextColorChange : MonoBehaviour, ISelectHandler, IDeselectHandler {
        [SerializeField]
        private OnSelectChangeTextColor[] externalSelectables;

        public void OnSelect (BaseEventData eventData) {
            foreach (OnSelectChangeTextColor selectable in externalSelectables) {
                selectable.OnSelect(eventData);
            }
        }

        public void OnDeselect (BaseEventData eventData) {
            foreach (OnSelectChangeTextColor selectable in externalSelectables) {
                selectable.OnDeselect(eventData);
            }
        }
    }
}
