/*
 * Pins the object to a fixed viewport position by converting it to a world point through the main
 * camera every frame.
 */
using UnityEngine;

namespace Assets.Scripts.UI {
    public class FloatingLogo : MonoBehaviour {
        [SerializeField]
        private Vector3 viewportPosition;

        private Camera mainCamera;

        private void Awake () {
            mainCamera = Camera.main;
        }

        private void Update () {
            transform.position = mainCamera.ViewportToWorldPoint(viewportPosition);
        }

        /// <summary>
        /// Records the current world position as viewport coordinates, the value Update then holds.
        /// </summary>
        private void PreloadPosition () {
            viewportPosition = Camera.main.WorldToViewportPoint(transform.position);
        }
    }
}
