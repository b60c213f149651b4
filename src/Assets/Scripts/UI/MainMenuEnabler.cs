/*
 * Keeps the menu inert until EnableMainMenu is called: Start disables the scene's EventSystem so
 * no input reaches the UI, and the call then turns on the menu, the EventSystem, the select label
 * and the logo.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.UI {
    public class MainMenuEnabler : MonoBehaviour {
        public GameObject dorbetorLogo;

        private MainMenu mainMenu;

        private EventSystem eventSystem;

        private InfoLabels infoLabels;

        /// <summary>
        /// References are found here, before Start deactivates the EventSystem, since
        /// FindObjectOfType skips inactive objects.
        /// </summary>
        private void Awake () {
            mainMenu = FindObjectOfType<MainMenu>();
            eventSystem = FindObjectOfType<EventSystem>();
            infoLabels = FindObjectOfType<InfoLabels>();
        }

        private void Start () {
            eventSystem.gameObject.SetActive(false);
        }

        public void EnableMainMenu () {
            mainMenu.MenuEnabled = true;
            eventSystem.gameObject.SetActive(true);
            infoLabels.SetSelectLabelVisible(true);
            dorbetorLogo.SetActive(true);
        }
    }
}
