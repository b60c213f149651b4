/*
 * Runs the title screen. It wires the new and continue buttons according to whether a save exists,
 * unlocks the extra modes once the game is completed or debug mode is on, and resets run-wide
 * static state. It then switches between the main panel and the options, credits and
 * level-selection submenus. Every action is gated by MenuEnabled. A new game over an existing save
 * goes through a confirmation popup: TryToStartNewGame opens it and locks input, and then
 * StartNewGame or NewGamePopupCanceled finishes the flow. sceneToLoadAtNewGame and
 * returningSubmenu carry state between these calls.
 */
using Assets.Scripts.Manager;
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MainMenu : AbstractMainMenu
{
    [SerializeField]
    private Button newGameButton;

    [SerializeField]
    private Button loadGameButton;

    [SerializeField]
    private Button optionsMenuButton;

    [SerializeField]
    private Button creditsScreenButton;

    [SerializeField]
    private Button classicModeButton;

    [SerializeField]
    private Button bossRushButton;

    [SerializeField]
    private Button levelSelectionButton;

    [SerializeField]
    private GameObject classicModeLock;

    [SerializeField]
    private GameObject bossRushLock;

    [SerializeField]
    private GameObject levelSelectionLock;

    [SerializeField]
    private string continueKey;

    [SerializeField]
    private string newGameKey;

    [SerializeField]
    private GameObject mainMenuParent;

    [SerializeField]
    private CreditsScreen creditsScreen;

    [SerializeField]
    private NewGamePopup newGamePopup;

    [SerializeField]
    private LevelSelectorMenu levelSelectorMenu;

    [SerializeField]
    private AudioClip mainMenuMusicClip;

    [SerializeField]
    private AudioSource menuMusicSource;

    private SaveGameManager saveGameManager;
    private EventSystem eventSystem;
    /// <summary>
    /// Records which submenu was opened so ShowMainMenu can hide it and reselect the button that
    /// opened it. Before any submenu opens it holds the enum default, OPTIONS.
    /// </summary>
    private Submenu returningSubmenu;

    /// <summary>
    /// Set by both NewGame overloads and read by StartNewGame and NewGamePopupCanceled.
    /// "intro_cinematic" marks the normal new-game path, and any other value marks level selection.
    /// </summary>
    private string sceneToLoadAtNewGame;
    private StartingKeyObjects startingKeyObjects;

    /// <summary>
    /// Cleared by TryToStartNewGame while the popup is shown and set again by NewGamePopupCanceled;
    /// every button handler here does nothing while it is false.
    /// </summary>
    public bool MenuEnabled { get; set; }

    private enum Submenu
    {
        OPTIONS,
        CREDITS,
        LEVEL_SELECTION
    }

    void Awake()
    {
        saveGameManager = FindObjectOfType<SaveGameManager>();
        eventSystem = FindObjectOfType<EventSystem>();

        // Runs in Awake so the button listeners are in place before any click can reach them.
        SwapLoadGameButtons();
    }

    private IEnumerator Start()
    {
        AchievementsManager.PacifistAchievementAvailable = true;
        // Waits one frame before reading the completion and debug flags and setting the lock
        // state.
        yield return null;

        // Classic mode, boss rush and level selection each unlock when the game is completed or
        // debug mode is on, and each lock icon shows exactly when its button is disabled.
        classicModeButton.interactable = (OptionsManager.GameCompleted || DebugMode.DebugModeEnabled);
        classicModeLock.SetActive(!OptionsManager.GameCompleted && !DebugMode.DebugModeEnabled);

        bossRushButton.interactable = (OptionsManager.GameCompleted || DebugMode.DebugModeEnabled);
        bossRushLock.SetActive(!OptionsManager.GameCompleted && !DebugMode.DebugModeEnabled);

        levelSelectionButton.interactable = (OptionsManager.GameCompleted || DebugMode.DebugModeEnabled);
        levelSelectionLock.SetActive(!OptionsManager.GameCompleted && !DebugMode.DebugModeEnabled);

        ResetStaticValues();

        // Whatever menuMusicSource is already playing finishes first; only then does the menu clip
        // start looping.
        yield return new WaitWhile(() => menuMusicSource.isPlaying);
        menuMusicSource.loop = true;
        menuMusicSource.clip = mainMenuMusicClip;
        menuMusicSource.Play();

    }

    /// <summary>
    /// Leaves startingKeyObjects as it is; after a cancelled popup it has been cleared to null.
    /// </summary>
    public void NewGame()
    {
        if (MenuEnabled)
        {
            sceneToLoadAtNewGame = "intro_cinematic";
            TryToStartNewGame();
        }
    }

    public void NewGame(string sceneName, StartingKeyObjects startingKeyObjects)
    {
        if (MenuEnabled)
        {
            sceneToLoadAtNewGame = sceneName;
            this.startingKeyObjects = startingKeyObjects;
            TryToStartNewGame();
        }
    }

    /// <summary>
    /// With a save present, the popup opens and the menu and level selector are locked. The
    /// selection is cleared so navigation input does not reach the buttons behind the popup.
    /// Without a save, the game starts at once.
    /// </summary>
    private void TryToStartNewGame()
    {
        if (saveGameManager.ExistsSavegame())
        {
            newGamePopup.gameObject.SetActive(true);
            MenuEnabled = false;
            levelSelectorMenu.Locked = true;
            if (EventSystem.current)
            {
                EventSystem.current.SetSelectedGameObject(null);
            }
        }
        else
        {
            StartNewGame();
        }
    }

    public void StartNewGame()
    {
        OptionsManager.InfiniteLives = false;
        saveGameManager.SaveOptions();
        // Any scene other than the intro counts as a level-selection start; a level button's name
        // such as a level scene gives true.
        GameController.LevelSelectionUsed = !sceneToLoadAtNewGame.Equals("intro_cinematic");

        // The inventory's starting objects change only when a level button supplied some;
        // otherwise the current value is kept.
        if (startingKeyObjects != null)
        {
            InventoryManager.StartingKeyObjects = startingKeyObjects;
        }

        Singleton<SceneLoader>.Instance.LoadTransitionToLevel(sceneToLoadAtNewGame);
    }

    public void NewGamePopupCanceled()
    {
        MenuEnabled = true;
        levelSelectorMenu.Locked = false;
        // Cleared so a later plain NewGame does not reuse key objects from a cancelled level pick.
        startingKeyObjects = null;

        if (EventSystem.current)
        {
            // On the intro path with a save present, SwapLoadGameButtons wired loadGameButton to
            // NewGame, so that is the button that opened the popup and gets focus back. Otherwise
            // focus returns to the chosen level button.
            if (sceneToLoadAtNewGame.Equals("intro_cinematic"))
            {
                EventSystem.current.SetSelectedGameObject(loadGameButton.gameObject);
            }
            else
            {
                EventSystem.current.SetSelectedGameObject(levelSelectorMenu.GetSelectedLevelButton());
            }
        }
    }

    public void LoadGame()
    {
        if (MenuEnabled)
        {
            Singleton<SceneLoader>.Instance.LoadTransitionToLevel(saveGameManager.LoadGame().level);
        }
    }

    public void ClassicMode()
    {
        if (MenuEnabled)
        {
            Singleton<SceneLoader>.Instance.LoadTransitionToLevel("classic_intro");
        }
    }

    public void BossRush()
    {
        if (MenuEnabled)
        {
            // Boss rush always begins with exactly one life.
            GameController.Lives = 1;
            Singleton<SceneLoader>.Instance.LoadTransitionToLevel("boss_rush");
        }
    }

    public void LevelSelection()
    {
        if (MenuEnabled)
        {
            mainMenuParent.SetActive(false);
            levelSelectorMenu.gameObject.SetActive(true);
            returningSubmenu = Submenu.LEVEL_SELECTION;
            infoLabels.SetSelectLabelVisible(false);
            infoLabels.SetBackLabelVisible(true);
        }
    }

    public override void ShowMainMenu()
    {
        if (MenuEnabled)
        {
            mainMenuParent.SetActive(true);
            infoLabels.SetSelectLabelVisible(true);
            infoLabels.SetBackLabelVisible(false);
            infoLabels.SetExtraMenusLabslesVisible(false);
            // Hides whichever submenu was open and selects the button that opened it.
            switch (returningSubmenu)
            {
                case Submenu.OPTIONS:
                    optionsMenuParent.SetActive(false);
                    eventSystem.SetSelectedGameObject(optionsMenuButton.gameObject);
                    break;

                case Submenu.CREDITS:
                    // Clearing the selection first makes the credits button receive a fresh select
                    // even if it was still recorded as selected.
                    eventSystem.SetSelectedGameObject(null);
                    eventSystem.SetSelectedGameObject(creditsScreenButton.gameObject);
                    break;

                case Submenu.LEVEL_SELECTION:
                    levelSelectorMenu.gameObject.SetActive(false);
                    eventSystem.SetSelectedGameObject(levelSelectionButton.gameObject);
                    break;
            }
        }
    }

    public void ShowOptions()
    {
        if (MenuEnabled)
        {
            mainMenuParent.SetActive(false);
            optionsMenuParent.SetActive(true);
            returningSubmenu = Submenu.OPTIONS;
            infoLabels.SetSelectLabelVisible(true);
            infoLabels.SetBackLabelVisible(true);
            infoLabels.SetExtraMenusLabslesVisible(true);
        }
    }

    public void ShowCredits()
    {
        if (MenuEnabled)
        {
            mainMenuParent.SetActive(false);
            creditsScreen.ShowCredits();
            returningSubmenu = Submenu.CREDITS;
            infoLabels.SetSelectLabelVisible(false);
            infoLabels.SetBackLabelVisible(true);
        }
    }

    public void ExitGame()
    {
        if (MenuEnabled)
        {
            Application.Quit();
        }
    }

    /// <summary>
    /// With a save, the top button shows continueKey and loads the save, and the second shows
    /// newGameKey and starts a new game. Without a save, the second button is disabled and the top
    /// button switches to automatic vertical navigation, so keyboard or pad navigation does not
    /// stop on the disabled button.
    /// </summary>
    private void SwapLoadGameButtons()
    {
        if (saveGameManager.ExistsSavegame())
        {
            newGameButton.GetComponent<TMPro.TextMeshProUGUI>().text = continueKey;
            newGameButton.GetComponent<Translator>().RefreshKey();
            newGameButton.onClick.AddListener(LoadGame);

            loadGameButton.GetComponent<TMPro.TextMeshProUGUI>().text = newGameKey;
            loadGameButton.GetComponent<Translator>().RefreshKey();
            loadGameButton.onClick.AddListener(NewGame);       
        }
        else
        {
            newGameButton.onClick.AddListener(NewGame);
            loadGameButton.interactable = false;

            Navigation nav = new Navigation();
            nav.mode = Navigation.Mode.Vertical;
            newGameButton.navigation = nav;
        }
    }

    /// <summary>
    /// Resets static state carried over from an earlier run so that any mode started from this menu
    /// begins clean. GameController.Lives is set to null rather than to a count.
    /// </summary>
    private void ResetStaticValues()
    {
        NpcManager.Clear();
        NpcManager.TalkedToAllNpcs = true;
        ShopSeller.BoughtAnyItem = false;
        InventoryManager.LoseAllItems();
        InventoryManager.LoseAllMoney();
        InventoryManager.LoseAllScore();
        ModeSwapManager.RetroMode = false;
        PresetPrizeManager.ResetCurrentPickable();
        GameController.Lives = null;
        BossBattle.LastFinishedMellatro = null;
        Assets.Scripts.EventCollider.GutRoar.AlreadyShown = false;
        EglePuzzle.startFree = false;
        AlexInvincibilityController.FinishingTime = 0;
        InventoryManager.ItemsDictionary = null;
        GameController.LevelSelectionUsed = false;
    }
}
