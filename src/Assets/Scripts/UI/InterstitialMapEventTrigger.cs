/*
 * Exposes LoadMap as a hook that starts loading the level SceneLoader has preloaded.
 */
using Assets.Scripts.Manager;
using UnityEngine;

namespace Assets.Scripts.UI {
    public class InterstitialMapEventTrigger : MonoBehaviour {
        public void LoadMap() {
            SceneLoader.Instance.LoadPreloadedLevel();
        }
    }
}
