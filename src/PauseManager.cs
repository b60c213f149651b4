/*
 * A singleton that watches the UI Pause button of Rewired player 0 and switches between two pause
 * states. TogglePause opens the inventory menu, plays menu sounds, lowers the music through a
 * lowpass and notifies pauseDelegate. ToggleClassicBackMenu, used in boss rush, shows the back
 * menu and pauses music and sounds. Both stop time by setting timeScale and fixedDeltaTime to
 * zero, and both disable Alex's movement, keeping its previous state in alexHadControl so
 * unpausing can restore it.
 */
using UnityEngine;
using Assets.Scripts.Manager;

public class PauseManager : Singleton<PauseManager>
{
    [SerializeField] private AbstractSoundSwap menuInSound;
    [SerializeField] private AbstractSoundSwap menuOutSound;
    [SerializeField] private GameObject hirottaMarker;
    [SerializeField] private GameObject backMenu;
    [SerializeField] private bool bossRush;

    public delegate void PauseDelegate(bool paused);
    public PauseDelegate pauseDelegate;

    public bool Paused { get; private set; }
    public bool BackMenuOpen { get; private set; }
    public bool PauseMenuAvailable { get; set; }

    private Rewired.Player player;
    private IActivableMenu inventoryMenu;
    private HirottaStoneUI hirottaStoneUI;
    /// <summary>
    /// Both pause paths share this value. It is saved when a pause opens and written back when that
    /// pause closes.
    /// </summary>
    bool alexHadControl;

    protected override void Awake()
    {
        base.Awake();

        player = Rewired.ReInput.players.GetPlayer(0);
        hirottaStoneUI = FindObjectOfType<HirottaStoneUI>();

        inventoryMenu = GetComponentInChildren<IActivableMenu>(true);
    }

    private void Start()
    {
        // Classic mode has the pause menu from the start. Otherwise PauseMenuAvailable stays false
        // until other code sets it.
        if (ModeSwapManager.Instance.classicMode)
            PauseMenuAvailable = true;
    }

    private void Update()
    {
        // The button is ignored unless KeyboardRemappingManager.UIActive is true.
        if (player.GetButtonDown("UI Pause") && KeyboardRemappingManager.UIActive)
        {
            if (PauseMenuAvailable && !bossRush)
            {
                    // The pause toggles only when the Hirotta stone UI and the back menu are
                    // closed and no mode swap is running.
                    if (hirottaStoneUI == null || !hirottaStoneUI.Active)
                        if (!backMenu || !backMenu.activeInHierarchy)
                            if (!ModeSwapManager.Swapping)
                                TogglePause();
            }

            // In boss rush the button opens or closes the back menu instead, but never while the
            // inventory pause is on. The two branches cannot both run, since one needs bossRush
            // off and the other on.
            if (backMenu && !Paused && bossRush)
                ToggleClassicBackMenu();
        }
    }

    public void TogglePause()
    {
        Paused = !Paused;

        // The marker is hidden on both pause and unpause. Only ShowHirottaMarker shows it again.
        if (hirottaMarker)
            hirottaMarker.SetActive(false);

        if (Paused)
        {
            AudioManager.Instance.PlayUISound(menuInSound.Clip());

            AudioManager.Instance.EnableMusicLowpass();

            if (AKUtils.AlexMovementController())
            {
                // Saving the state before disabling lets unpausing restore it. Movement that other
                // code had already turned off stays off.
                alexHadControl = AKUtils.AlexMovementController().enabled;
                AKUtils.AlexMovementController().enabled = false;
            }
        }
        else
        {
            AudioManager.Instance.PlayUISound(menuOutSound.Clip());

            AudioManager.Instance.DisableMusicLowpass();

            if (AKUtils.AlexMovementController())
                AKUtils.AlexMovementController().enabled = alexHadControl;
        }

        Time.timeScale = Paused ? 0 : 1;
        // Unpausing sets the fixed step to 0.02 seconds, whatever it was before the pause.
        Time.fixedDeltaTime = (Paused) ? 0 : 0.02f;

        inventoryMenu.SetActive(Paused);

        pauseDelegate?.Invoke(Paused);
    }

    public void ToggleClassicBackMenu()
    {
        // The lines below read activeInHierarchy after this toggle, so they see the new state.
        backMenu.SetActive(!backMenu.activeInHierarchy);
        BackMenuOpen = backMenu.activeInHierarchy;

        Time.timeScale = backMenu.activeInHierarchy ? 0 : 1;
        Time.fixedDeltaTime = backMenu.activeInHierarchy ? 0 : 0.02f;

        if (backMenu.activeInHierarchy)
        {
            // Unlike TogglePause, this path pauses music and sounds outright, and it neither sets
            // Paused nor invokes pauseDelegate.
            AudioManager.Instance.PauseMusic();
            AudioManager.Instance.PauseSounds();

            if (AKUtils.AlexMovementController())
            {
                alexHadControl = AKUtils.AlexMovementController().enabled;
                AKUtils.AlexMovementController().enabled = false;
            }
        }
        else
        {
            AudioManager.Instance.UnpauseMusic();
            AudioManager.Instance.UnpauseSounds();

            if (AKUtils.AlexMovementController())
                AKUtils.AlexMovementController().enabled = alexHadControl;
        }
    }

    public void ShowHirottaMarker()
    {
        if (hirottaMarker)
            hirottaMarker.SetActive(true);
    }
}
