/*
 * Options screen that polls Rewired player 0 each frame: cancel goes back, and two other buttons
 * open the controls or assist submenu. Going back plays a sound, saves the options and returns to
 * whichever of the main menu or in-game menu is assigned. A submenu is shown by activating it and
 * deactivating this object.
 */
using Assets.Scripts.Manager;
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class OptionsMenu : MonoBehaviour
    {
        [SerializeField] private AbstractMainMenu mainMenu;
        [SerializeField] private SaveGameManager saveGameManager;
        [SerializeField] private UsableInGameOptionsMenuUI inGameMenu;
        [SerializeField] private ControlsMenu controlsMenu;
        [SerializeField] private AssistMenu assistMenu;
        [SerializeField] private SoundSwap goBackSwapSound;
        [SerializeField] private AudioClip goBackSoundClip;
        [SerializeField] private GameObject[] controlsLabels;
        [SerializeField] private bool hideControlsLabel;

        private Rewired.Player player;
        private SoundSwap controlsPressedSound;

        private void Awake()
        {
            player = Rewired.ReInput.players.GetPlayer(0);
            controlsPressedSound = GetComponent<SoundSwap>();
            // controlsLabels are shown unless hideControlsLabel is set.
            foreach (var label in controlsLabels)
            {
                label.SetActive(!hideControlsLabel);
            }
        }

        private void Update()
        {
            // Cancel only counts while KeyboardRemappingManager.UIActive is true.
            if (player.GetButtonDown("UI Cancel") && KeyboardRemappingManager.UIActive)
            {
                GoBack();
                // Because of the early returns, at most one of the three buttons is handled per
                // frame, and cancel is checked first.
                return;
            }

            if (player.GetButtonDown("UI Extra Settings"))
            {
                AudioManager.Instance.PlayUISound(controlsPressedSound);
                ShowControls();
                return;
            }

            if (player.GetButtonDown("UI Assist Mode"))
            {
                AudioManager.Instance.PlayUISound(controlsPressedSound);
                ShowAssistMode();
            }
        }

        public void SaveOptions()
        {
            saveGameManager.SaveOptions();
        }

        public void GoBack()
        {
            // The SoundSwap is preferred when assigned; otherwise the plain clip is played.
            if (goBackSwapSound != null)
            {
                AudioManager.Instance.PlayUISound(goBackSwapSound);
            }
            else
            {
                AudioManager.Instance.PlayUISound(goBackSoundClip);
            }

            // If both menus are set, options are saved twice and both menus are told; if neither
            // is set, nothing is saved.
            if (mainMenu != null)
            {
                SaveOptions();
                mainMenu.ShowMainMenu();
            }

            if (inGameMenu != null)
            {
                SaveOptions();
                inGameMenu.CloseOptionsMenu();
            }
        }

        /// <summary>
        /// Deactivating this object also stops its Update until something activates it again.
        /// </summary>
        public void ShowControls()
        {
            controlsMenu.gameObject.SetActive(true);
            gameObject.SetActive(false);
        }

        public void ShowAssistMode()
        {
            assistMenu.gameObject.SetActive(true);
            gameObject.SetActive(false);
        }
    }
}
