/*
 * Scene singleton that tracks lives across scenes in static properties, handles Alex's death and
 * respawn invincibility, routes the end of a level and offers debug shortcuts. AlexDies spawns a
 * dead-Alex sprite in place of Alex, sets DeadAlex and may take a life. LevelOver reloads the
 * level while lives remain; otherwise GameOver loads a continue scene and may delete the savegame.
 */
using System.Collections;
using System.Linq;
using Assets.Scripts.Manager;
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameController : Singleton<GameController>
{
    [SerializeField] private GameObject deadAlexPrefab;
    [SerializeField] private float alexInvincibilityDuration;
    /// <summary>
    /// Static, so the count survives scene reloads; it is null only until the first Awake sets it
    /// to 3, and a boss rush sets it to 1.
    /// </summary>
    public static int? Lives { get; set; }
    /// <summary>
    /// One-shot request: the next scene that has a Shop disables it and clears the flag; scenes
    /// without a Shop leave it set.
    /// </summary>
    public static bool ClosedShop { get; set; }
    private DialogueManager dialogueManager;
    private SaveGameManager saveGameManager;
    public bool DeadAlex { get; private set; }
    public bool BossRushMode { get; private set; }
    private Player player;
    private bool invincible;
    public static bool LevelSelectionUsed { get; set; }

    protected override void Awake()
    {
        base.Awake();
        player = ReInput.players.GetPlayer(0);
        dialogueManager = FindObjectOfType<DialogueManager>();
        saveGameManager = FindObjectOfType<SaveGameManager>();

        // True when the scene holds a BossRush component.
        BossRushMode = FindObjectOfType<BossRush>();

        if (!Lives.HasValue)
        {
            Lives = 3;
        }

        if (BossRushMode)
        {
            Lives = 1;
        }

        CloseShop();
    }

    private void CloseShop()
    {
        if (!ClosedShop) return;

        var shop = FindObjectOfType<Shop>();
        if (shop != null)
        {
            shop.enabled = false;
            ClosedShop = false;
        }
    }

    public void AlexDies()
    {
        AlexDies(false);
    }

    public void AlexDies(bool mortalDanger)
    {
        // With the peticopter controller, Alex explodes instead, and no life is taken here.
        if (AKUtils.Alex().TryGetComponent(out AlexPeticopterController controller))
        {
            controller.Explode();
            return;
        }

        var fall = AKUtils.Alex().TryGetComponent(out AlexFallingController _);

        // No death while a falling controller is attached or Alex is already dead, or while
        // invincible unless mortalDanger is set.
        if (fall || DeadAlex || invincible && !mortalDanger)
        {
            return;
        }

        // A life is lost unless infinite lives is on; classic mode and boss rush take lives
        // regardless.
        if (!OptionsManager.InfiniteLives || Singleton<ModeSwapManager>.Instance.classicMode || BossRushMode)
        {
            Lives -= 1;
        }

        var alex = AKUtils.Alex();
        var spriteRenderer = Instantiate(deadAlexPrefab, alex.transform.position, new Quaternion())
            .GetComponent<SpriteRenderer>();
        // The dead sprite copies Alex's facing.
        spriteRenderer.flipX = alex.GetComponentInChildren<SpriteRenderer>().flipX;
        Destroy(alex);
        DeadAlex = true;
        dialogueManager?.EndConversation();
        AlexInvincibilityController.FinishingTime = 0;
    }

    public void LevelOver()
    {
        // A null Lives also fails this test and leads to GameOver.
        if (Lives is > 0)
        {
            Singleton<SceneLoader>.Instance.ReloadLevel();
        }
        else
        {
            GameOver();
        }
    }

    private void GameOver()
    {
        // The current scene name goes to SceneLoader.NextLevel before a continue scene is loaded.
        SceneLoader.NextLevel = SceneManager.GetActiveScene().name;

        if (Singleton<ModeSwapManager>.Instance.classicMode)
        {
            Singleton<SceneLoader>.Instance.LoadLevel("continue_classic");
        }
        else
        {
            // The savegame is deleted only outside classic mode, and only in scenes whose name
            // contains "level" but not "classic".
            if (SceneManager.GetActiveScene().name.Contains("level") &&
                !SceneManager.GetActiveScene().name.Contains("classic"))
            {
                saveGameManager.DeleteSavegame();
            }

            Singleton<SceneLoader>.Instance.LoadLevel("continue");
        }
    }

    public void AddLife()
    {
        Lives += 1;
        HudController.Instance?.UpdateLives();
    }

    public void SetInvincible(bool invincible)
    {
        SetInvincible(invincible, true);
    }

    public void SetInvincible(bool invincible, bool flashEffect)
    {
        this.invincible = invincible;
        if (AKUtils.AlexFlashingColor())
        {
            // Flashing shows only when Alex is invincible and flashEffect is set.
            AKUtils.AlexFlashingColor().enabled = invincible & flashEffect;
        }
    }

    private Coroutine respawnInvincibilityCoroutine;

    public void StartInvincibilityCoroutine()
    {
        respawnInvincibilityCoroutine = StartCoroutine(RespawnInvincibilityCoroutine());
    }

    public void StopRespawnInvincibilityCoroutine()
    {
        if (respawnInvincibilityCoroutine != null)
        {
            StopCoroutine(respawnInvincibilityCoroutine);
        }
    }

    private IEnumerator RespawnInvincibilityCoroutine()
    {
        // Wait until Alex is paused and in a safe position on the floor
        yield return null;

        if (AKUtils.AlexFlashingColor())
        {
            AKUtils.AlexFlashingColor().StartFlash(alexInvincibilityDuration);
        }

        SetInvincible(true);
        // Stopping the coroutine during this wait skips the reset below, so invincible keeps its
        // current value.
        yield return new WaitForSeconds(alexInvincibilityDuration);
        SetInvincible(false);
    }

    private void Update()
    {
        // Debug keys work only in debug mode; the else-if chain handles one key per frame, and
        // money needs a double press.
        if (!DebugMode.DebugModeEnabled) return;

        if (player.GetButtonDown("Debug Restart Level"))
        {
            Singleton<SceneLoader>.Instance.ReloadLevel(true);
        }
        else if (player.GetButtonDown("Debug Level Selector"))
        {
            Singleton<SceneLoader>.Instance.LoadLevel(Singleton<ModeSwapManager>.Instance.classicMode
                ? "level_selector_classic"
                : "level_selector");
        }
        else if (player.GetButtonDoublePressDown("Debug Money"))
        {
            Singleton<InventoryManager>.Instance.AddMoney(1000);
        }
        else if (player.GetButtonDown("Debug Life"))
        {
            AddLife();
        }
    }
}
