/*
 * Holds empty disable and destroy hooks, so attaching it has no effect.
 */
using UnityEngine;

namespace Assets.Scripts {
    public class EventDebugger : MonoBehaviour {
        private void OnDisable () {
        }

        private void OnDestroy () {
        }
    }
}
