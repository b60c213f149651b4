/*
 * When disabled outside application quit and level loading, raises the keyboard remap event so
 * subscribers re-read key mappings.
 */
using Assets.Scripts.Manager;
using UnityEngine;

namespace Assets.Scripts.UI {
    public class KeyboardRemappingUpdater : MonoBehaviour {
        private bool isQuitting;


        private void OnDisable() {
            if (!isQuitting) {
                if (!SceneLoader.Instance || !SceneLoader.Instance.LoadingLevel) {
                    KeyboardRemappingManager.Instance.keyboardKeyMappedDelegate?.Invoke();
                }
            }
        }

        /// <summary>
        /// Unity calls this before objects are disabled on exit, so the flag stops the event during
        /// shutdown.
        /// </summary>
        private void OnApplicationQuit() {
            isQuitting = true;
        }
    }
}
