/*
 * Runs the demo start menu. Start resets static game state and sets the starting money, then after
 * a delay plays the music, shows the logo and reveals the level buttons one at a time, and finally
 * enables selection and calls ShowMainMenu. Update opens the options or, outside the Switch, quits
 * on cancel. ShowOptions and ShowMainMenu swap this object with the options menu and set the hint
 * labels to match.
 */
using System.Collections;
using System.Collections.Generic;
using Assets.Scripts.Manager;
using Assets.Scripts.UI;
using Rewired;
using UnityEngine;

public class DemoMenu : AbstractMainMenu
{
    [Header("Timing")]
    [SerializeField]
    private float waitTimeUntilShowingMenu = 2f;
    [SerializeField]
    private float timeBetweenButtons = 0.3f;

    [SerializeField]
    private List<DemoLevelButton> levelButtons;
    [SerializeField]
    private Animator logoAnimator;
    [SerializeField]
    private AudioSource menuMusicSource;
    [SerializeField]
    private GameObject exitLabel;
    [SerializeField]
    private int startingMoney;

    private Player player;
    private SoundSwap positiveSound;

    void Awake()
    {
        positiveSound = GetComponent<SoundSwap>();
    }

    IEnumerator Start()
    {
        player = ReInput.players.GetPlayer(0);
        yield return null;
        Singleton<ModeSwapManager>.Instance.Swap();
        ResetStaticValues();
        
        // This must follow ResetStaticValues, which empties the money; in the other order the demo
        // would start with zero.
        InventoryManager.Money = startingMoney;

        yield return new WaitForSeconds(waitTimeUntilShowingMenu);
        menuMusicSource.Play();
        logoAnimator.SetTrigger("appear");
        yield return StartCoroutine(ShowDemoButtons());

        // Selection is turned on only once the first button's animator reports it as selectable.
        yield return new WaitUntil(() => levelButtons[0].Animator.GetBool("selectable"));

        GetComponent<FirstElementSelector>().enabled = true;
        ModeSwapManager.RetroMode = false;
        ShowMainMenu();
    }

    void Update()
    {
        // Options open only once Start has shown the menu: hiding this object earlier would stop
        // Start before the music, logo, buttons and selection are set up.
        if (player.GetButtonDown("UI Extra Settings") && GetComponent<FirstElementSelector>().enabled)
        {
            ShowOptions();
        }
        else if (Application.platform != RuntimePlatform.Switch && player.GetButtonDown("UI Cancel"))
        {
            Application.Quit();
        }
    }

    public override void ShowMainMenu()
    {
        gameObject.SetActive(true);

        infoLabels.SetSelectLabelVisible(true);
        infoLabels.SetBackLabelVisible(false);
        infoLabels.SetOptionsLabelVisible(true);
        optionsMenuParent.SetActive(false);

        if (Application.platform != RuntimePlatform.Switch)
            exitLabel.SetActive(true);

        foreach (var levelButton in levelButtons)
            levelButton.SetSelectable();
    }

    public void ShowOptions()
    {
        gameObject.SetActive(false);
        optionsMenuParent.SetActive(true);
        AudioManager.Instance.PlayUISound(positiveSound);

        infoLabels.SetSelectLabelVisible(true);
        infoLabels.SetBackLabelVisible(true);
        infoLabels.SetOptionsLabelVisible(false);
    }

    IEnumerator ShowDemoButtons()
    {
        foreach (var levelButton in levelButtons)
        {
            levelButton.Appear();
            // The pause also follows the last button, so three buttons at 0.3 s hold Start for 0.9
            // s.
            yield return new WaitForSeconds(timeBetweenButtons);
        }
    }

    public void ExitGame()
    {
        Application.Quit();
    }

    /// <summary>
    /// Clears static state that outlives scenes, so each demo run starts from the same NPC,
    /// inventory, mode, lives and boss values.
    /// </summary>
    void ResetStaticValues()
    {
        NpcManager.Clear();
        NpcManager.TalkedToAllNpcs = true;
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
    }
}
