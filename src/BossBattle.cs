/*
 * Runs a best-of-three rock-paper-scissors encounter against a boss. Entering the trigger walks
 * Alex into place and shows the boss. The boss animator's "enter", "menace" and "dialogue" states
 * then start sounds and the opening dialogue, whose end calls StartChoice. While the match music
 * plays, the player cycles a choice. When the music ends, Update resolves the round through
 * PlayMatchResult, which passes the results to BossMatchManager with StartChoice or Death as the
 * next step. DeathCoroutine plays the win or loss outcome, or starts a real fight after a second
 * dialogue when fightAfterJankenBattle is set. The static LastFinishedMellatro lets a later visit
 * to the same scene skip straight past the janken.
 */
using Assets.Scripts;
using Rewired;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;
using Manager = Assets.Scripts.Manager;

public class BossBattle : AbstractSwap
{
    [SerializeField]
    private bool fightAfterJankenBattle, alreadyInScene;

    [Header("Scene Objects")]

    [SerializeField]
    private Transform alexPosition;
    [SerializeField]
    private SpriteRenderer alexChoiceSpriteRenderer;
    [SerializeField]
    private SpriteRenderer bossChoiceSpriteRenderer;
    [SerializeField]
    private GameObject boss;
    [SerializeField]
    private BossMatchManager matchManager;

    [Header("Sprites")]

    [FormerlySerializedAs("choiceSprites")]
    [SerializeField]
    private Sprite[] choiceSpritesRemake;
    [SerializeField]
    private Sprite[] choiceSpritesRetro;

    [Header("Remake Ray")]

    [SerializeField]
    private GameObject rayPrefab;
    [SerializeField]
    private Transform alexRay, bossRay;
    [SerializeField]
    private float deathDelay;

    [Header("Retro Death")]

    [SerializeField]
    private GameObject bossExplosionPrefab;
    [SerializeField]
    private GameObject alexPetrificationPrefab;
    [SerializeField]
    private float petrificationDeathDelay;

    [Header("Audio")]

    [SerializeField]
    private AbstractSoundSwap jankenMatchSelect;
    [SerializeField]
    private AbstractSoundSwap jankenMatchMusic, hitSound;
    [SerializeField]
    private float hitSoundDelay;
    [SerializeField]
    private AbstractSoundSwap menaceSound;
    [SerializeField]
    private float menaceSoundDelay;
    [SerializeField]
    private AbstractSoundSwap bossTheme;

    [Header("Randomness")]

    [SerializeField]
    private byte randomSeed;
    [SerializeField]
    private JankenChoice[] firstChoices;

    [Header("Telepathy")]

    [Tooltip("How much time the boss spends deciding his choice")]
    [SerializeField]
    private float hesitationTime;
    [Tooltip("How much time every non-final choice is being shown")]
    [SerializeField]
    private float bossNonFinalChoiceTime;

    [Header("Boss Rush")]

    [SerializeField]
    private bool bossRush;

    /// <summary>
    /// Holds the name of the last scene whose janken was won with fightAfterJankenBattle set. It is
    /// static, so it outlives this component and the scene.
    /// </summary>
    public static string LastFinishedMellatro { get; set; }

    private bool telepathy;
    private AbstractDialogueManager dialogueManager;
    private Dialogue dialogue;
    /// <summary>
    /// alexChoice is kept in 0..2 and is used both as a sprite index and as a JankenChoice value.
    /// currentMatch counts decided rounds and is the next free slot in matchsResults.
    /// </summary>
    private byte alexChoice, bossChoiceIndex, currentMatch;
    /// <summary>
    /// One slot per decided round. Ties fill no slot, and RoundsLeft counts only Win and Lose
    /// entries.
    /// </summary>
    private readonly MatchResult[] matchsResults = new MatchResult[3];
    private bool dialogueStarted;
    private Animator bossAnimator;
    private bool hitSoundStarted, menaceSoundStarted;
    private Player player;
    private IEnumerator choiceChangingCoroutine;
    /// <summary>
    /// The boss's choice for the current round. ChoiceChangingCoroutine overwrites it with flicker
    /// values, and HesitationCoroutine fixes it. It is not cleared between rounds.
    /// </summary>
    private JankenChoice? telepathyChoice = null;
    /// <summary>
    /// alexReady becomes true once Alex has arrived (at once in boss rush). playingMatchMusic marks
    /// the open choice window.
    /// </summary>
    private bool alexReady, playingMatchMusic;

    private void Start()
    {
        // Seeding the global generator with a fixed byte makes the Random draws from scene start
        // repeat the same sequence each time the scene starts.
        Random.InitState(randomSeed);
        player = ReInput.players.GetPlayer(0);
        dialogueManager = FindObjectOfType<AbstractDialogueManager>();
        dialogue = GetComponent<Dialogue>();
        bossAnimator = boss.GetComponentInChildren<Animator>();
        // In boss rush, or when the boss is already placed, it is active from the start. Otherwise
        // ShowBoss activates it after Alex's walk-in.
        boss.SetActive(bossRush || alreadyInScene);

        if (!matchManager)
            matchManager = FindObjectOfType<BossMatchManager>();
    }

    private void Update()
    {
        // The active choice sprite marks a round in progress from StartChoice until resolution.
        // Once the music ends, the first unpaused frame hides both sprites and resolves the round,
        // so PlayMatchResult runs once per round.
        if (alexChoiceSpriteRenderer.gameObject.activeInHierarchy && !Manager.Singleton<PauseManager>.Instance.Paused
            && !Manager.Singleton<PauseManager>.Instance.BackMenuOpen)
        {
            if (playingMatchMusic)
                HandleUserInput();
            else
            {
                alexChoiceSpriteRenderer.gameObject.SetActive(false);
                bossChoiceSpriteRenderer.gameObject.SetActive(false);
                PlayMatchResult();
            }
        }

        BossAnimation();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only an Alex with cinematic movement starts the encounter, and not while he has
        // cane-of-flight movement.
        if (collision.TryGetComponent(out AlexCinematicMovement cinematicMovement) && !collision.TryGetComponent(out AlexCaneOfFlightMovement alexCaneOfFlightMovement))
        {
            AKUtils.DestroyEnemiesExcepting(boss.GetComponentInChildren<Killable>());
            AudioManager.Instance.PlayTripleMusic(bossTheme);
            Manager.Singleton<ModeSwapManager>.Instance.SwapAvailable(false);

            // Boss rush skips the walk-in, so the boss animation checks can start right away.
            if (bossRush)
                alexReady = true;
            else
                cinematicMovement.MoveToPosition(alexPosition.position, CinematicMovementType.Walk, ShowBoss, HorizontalDirection.Right);

            // Removing this object's colliders makes the encounter start only once.
            foreach (Collider2D col in GetComponents<Collider2D>())
                Destroy(col);
        }
    }

    private void ShowBoss()
    {
        alexReady = true;

        if (alreadyInScene)
            bossAnimator.SetTrigger("alexArrived");
        else
            boss.SetActive(true);
    }

    private void StartChoice()
    {
        if (HudController.Instance) HudController.Instance.ItemSelectorState(false);

        alexChoiceSpriteRenderer.gameObject.SetActive(true);
        bossChoiceSpriteRenderer.gameObject.SetActive(telepathy);
        // The instance is kept so that HesitationCoroutine can stop this exact flicker loop.
        choiceChangingCoroutine = ChoiceChangingCoroutine();
        AudioManager.Instance.StopMusic();
        StartCoroutine(choiceChangingCoroutine);
        StartCoroutine(HesitationCoroutine());
        // MatchMusicCoroutine sets playingMatchMusic before its first yield. That happens inside
        // StartCoroutine, so the window is already open on the next Update.
        StartCoroutine(MatchMusicCoroutine());
        UpdateAlexChoiceSprite();
        bossAnimator.SetTrigger("dialogueFinished");
    }

    private IEnumerator ChoiceChangingCoroutine()
    {
        // The comparison is always against the value held before this coroutine started. A draw
        // equal to it is redrawn in the same frame without waiting, so that choice is never
        // flashed, but two flashes in a row can repeat each other.
        JankenChoice? previousTelepathyChoice = telepathyChoice;

        while (true)
        {
            telepathyChoice = (JankenChoice)Random.Range(0, 3);

            if (telepathyChoice != previousTelepathyChoice)
            {
                ChangeChoiceSprite(bossChoiceSpriteRenderer, (byte)telepathyChoice.Value);
                yield return new WaitForSeconds(bossNonFinalChoiceTime);
            }
        }
    }

    private IEnumerator HesitationCoroutine()
    {
        // After hesitationTime the flicker stops and the round's real choice is fixed and drawn.
        // The sprite is visible only when telepathy is on.
        yield return new WaitForSeconds(hesitationTime);

        StopCoroutine(choiceChangingCoroutine);

        telepathyChoice = PseudoRandomChoice();
        ChangeChoiceSprite(bossChoiceSpriteRenderer, (byte)telepathyChoice.Value);
    }

    JankenChoice PseudoRandomChoice()
    {
        JankenChoice choice;

        // Each call consumes the next scripted entry, across rounds and ties, because the index is
        // never reset. For example, with firstChoices {Rock, Paper}, the first two calls return
        // Rock then Paper, and later calls are random.
        if (bossChoiceIndex < firstChoices.Length)
        {
            choice = firstChoices[bossChoiceIndex];
            bossChoiceIndex++;
        }
        else
        {
            choice = (JankenChoice)Random.Range(0, 3);
        }

        return choice;
    }

    private void HandleUserInput()
    {
        if (player.GetButtonDown("UI Up") || player.GetButtonDown("UI Down"))
        {
            // Presses are ignored unless Manager.KeyboardRemappingManager.UIActive is true.
            if (Manager.KeyboardRemappingManager.UIActive)
            {
                if (player.GetButtonDown("UI Up"))
                    alexChoice++;
                else
                    alexChoice--;

                if (jankenMatchSelect)
                    AudioManager.Instance.PlaySound(jankenMatchSelect.Clip());

                // alexChoice is a byte, so 0 minus 1 becomes 255, which is mapped to 2. 2 plus 1
                // gives 3, which is mapped to 0, so the choice cycles 0..2 in both directions.
                if (alexChoice == byte.MaxValue)
                    alexChoice = 2;
                else if (alexChoice == 3)
                    alexChoice = 0;

                UpdateAlexChoiceSprite();
            }
        }
    }

    private void UpdateAlexChoiceSprite()
    {
        ChangeChoiceSprite(alexChoiceSpriteRenderer, alexChoice);
    }

    private void UpdateBossChoiceSprite()
    {
        if (telepathyChoice.HasValue)
            ChangeChoiceSprite(bossChoiceSpriteRenderer, (byte)telepathyChoice.Value);
    }

    private void PlayMatchResult()
    {
        // Uses the hesitation result when there is one. Otherwise it makes a fresh
        // PseudoRandomChoice draw.
        JankenChoice bossChoice = telepathyChoice != null ? telepathyChoice.Value : PseudoRandomChoice();
        MatchResult result;

        // A tie records nothing and leaves currentMatch unchanged, so the next round reuses the
        // same slot.
        if (((JankenChoice)alexChoice).Beats(bossChoice))
        {
            matchsResults[currentMatch] = MatchResult.Win;
            currentMatch++;
            result = MatchResult.Win;
        }
        else if (bossChoice.Beats((JankenChoice)alexChoice))
        {
            matchsResults[currentMatch] = MatchResult.Lose;
            currentMatch++;
            result = MatchResult.Lose;
        }
        else
            result = MatchResult.Unplayed;

        // The check runs after this round is recorded. While neither side has two wins another
        // round follows; otherwise Death ends the set.
        if (RoundsLeft())
            matchManager.ResolveConflict((JankenChoice)alexChoice, bossChoice, matchsResults, result, StartChoice);
        else
            matchManager.ResolveConflict((JankenChoice)alexChoice, bossChoice, matchsResults, result, Death);
    }

    bool RoundsLeft()
    {
        byte alexPoints = 0, bossPoints = 0;

        foreach (MatchResult result in matchsResults)
        {
            if (result == MatchResult.Win)
                alexPoints++;
            else if (result == MatchResult.Lose)
                bossPoints++;
        }

        // First to two wins ends the set. Win, Lose, Win gives 2 to 1, so the set ends after the
        // third decided round, which fits the three slots.
        return alexPoints < 2 && bossPoints < 2;
    }

    private void BossAnimation()
    {
        if (bossAnimator)
        {
            // && binds tighter than ||, so this reads (fightAfterJankenBattle && alexReady) ||
            // (!fightAfterJankenBattle && boss is active).
            if (fightAfterJankenBattle && alexReady || !fightAfterJankenBattle && boss && boss.activeInHierarchy)
            {
                // Each flag makes its effect fire only the first time the animator is in that
                // state.
                if (!hitSoundStarted && bossAnimator.GetCurrentAnimatorStateInfo(0).IsName("enter"))
                {
                    hitSoundStarted = true;
                    StartCoroutine(SoundCoroutine(hitSound, hitSoundDelay));
                }
                if (!menaceSoundStarted && bossAnimator.GetCurrentAnimatorStateInfo(0).IsName("menace"))
                {
                    Manager.Singleton<ModeSwapManager>.Instance.SwapAvailable(true);
                    menaceSoundStarted = true;
                    StartCoroutine(SoundCoroutine(menaceSound, menaceSoundDelay));
                }
                if (!dialogueStarted && bossAnimator.GetCurrentAnimatorStateInfo(0).IsName("dialogue"))
                {
                    dialogueStarted = true;
                    Manager.Singleton<ModeSwapManager>.Instance.SwapAvailable(true);

                    // On a repeat visit after a recorded win, the janken is skipped. Control
                    // returns to Alex, and in fight mode the pre-fight dialogue starts at once.
                    if (IsThisMellatroFinished())
                    {
                        AKUtils.AlexMovementController().enabled = true;
                        if (fightAfterJankenBattle)
                            BeforeFightDialogue();
                    }
                    else
                    {
                        dialogueManager.StartConversation(dialogue, StartChoice, false);
                        // Set when the conversation starts, so telepathy is already known when the
                        // dialogue's end calls StartChoice.
                        telepathy = Manager.Singleton<InventoryManager>.Instance.HasItem(ItemType.TelepathyBall);
                    }
                }
            }
        }
    }

    private IEnumerator SoundCoroutine(AbstractSoundSwap sound, float delay)
    {
        yield return new WaitForSeconds(delay);

        if (sound)
            AudioManager.Instance.PlaySound(sound.Clip());
    }

    private void Death()
    {
        StartCoroutine(DeathCoroutine());
    }

    private IEnumerator DeathCoroutine()
    {
        yield return new WaitForSeconds(deathDelay);

        // Death is only reached right after a decided round ends the set, so currentMatch is at
        // least 2 and the last recorded result names the winner.
        if (matchsResults[currentMatch - 1] == MatchResult.Win)
        {
            AKUtils.AlexMovementController().enabled = true;

            if (fightAfterJankenBattle)
            {
                MarkThisMellatroAsFinished();
                BeforeFightDialogue();
            }
            else
            {
                // Destroy takes effect at the end of the frame, so the boss's children can still
                // be read for the explosion position below.
                Destroy(boss);

                if (ModeSwapManager.RetroMode)
                    Instantiate(bossExplosionPrefab, boss.GetComponentInChildren<SpriteRenderer>().transform.position, default(Quaternion));
                else
                    Instantiate(rayPrefab, bossRay.position, default(Quaternion));
            }
        }
        else
        {
            if (ModeSwapManager.RetroMode)
            {
                // In retro mode Alex is hidden behind a petrification effect for
                // petrificationDeathDelay, then restored before the death is reported.
                GameObject petrifiedAlex = Instantiate(alexPetrificationPrefab, alexPosition.position, default(Quaternion));
                AKUtils.AlexMovementController().gameObject.SetActive(false);

                yield return new WaitForSeconds(petrificationDeathDelay);
                Destroy(petrifiedAlex);
                AKUtils.AlexMovementController().gameObject.SetActive(true);
                Manager.Singleton<GameController>.Instance.AlexDies();
            }
            else
            {
                Manager.Singleton<GameController>.Instance.AlexDies();
                Instantiate(rayPrefab, alexRay.position, default(Quaternion));
            }
        }
    }

    private void BeforeFightDialogue()
    {
        // Index 1 takes the second Dialogue found in this object and its children. The first one
        // found is the one on this object, read in Start for the opening conversation.
        Dialogue jankenBossDialogue = GetComponentsInChildren<Dialogue>()[1];
        jankenBossDialogue.SetSpeaker(boss);
        jankenBossDialogue.afterDialogueAction.AddListener(StartFight);
        jankenBossDialogue.StartDialogue();
    }

    public void StartFight()
    {
        if (HudController.Instance) HudController.Instance.ItemSelectorState(false);

        // Enabling the boss's controller and Killable, and Alex's punch, turns the encounter into
        // a real fight.
        boss.GetComponentInChildren<JankenBoss>().enabled = true;
        boss.GetComponentInChildren<Killable>().enabled = true;
        AKUtils.AlexPunchController().enabled = true;
    }

    private void MarkThisMellatroAsFinished()
    {
        // In boss rush mode nothing is recorded, so IsThisMellatroFinished does not skip the
        // janken on the strength of a boss rush win.
        if (!Manager.Singleton<GameController>.Instance.BossRushMode)
            LastFinishedMellatro = SceneManager.GetActiveScene().name;
    }

    private bool IsThisMellatroFinished()
    {
        return LastFinishedMellatro == SceneManager.GetActiveScene().name;
    }

    private IEnumerator MatchMusicCoroutine()
    {
        // OnPause is subscribed only while the match music plays, so pausing pauses and resumes
        // the music during the choice window.
        Manager.Singleton<PauseManager>.Instance.pauseDelegate += OnPause;
        AudioManager.Instance.LowPitchAllowed = false;
        AudioManager.Instance.PlayOneShotDualMusic(jankenMatchMusic);
        Animator alexAnimator = AKUtils.Alex().GetComponentInChildren<Animator>();
        alexAnimator.SetBool("mellatro", true);
        playingMatchMusic = true;

        // Without match music there is no wait, and playingMatchMusic turns false within
        // StartChoice. The round then resolves on the next unpaused Update with Alex's current
        // choice.
        if (jankenMatchMusic)
            yield return new WaitForSeconds(jankenMatchMusic.Clip().length);

        playingMatchMusic = false;
        AudioManager.Instance.LowPitchAllowed = true;
        Manager.Singleton<PauseManager>.Instance.pauseDelegate -= OnPause;
        alexAnimator.SetBool("mellatro", false);
    }

    private void ChangeChoiceSprite(SpriteRenderer spriteRenderer, byte index)
    {
        // index is a JankenChoice value 0..2. It indexes whichever sprite set matches the current
        // RetroMode from AbstractSwap.
        if (spriteRenderer)
            spriteRenderer.sprite = RetroMode ? choiceSpritesRetro[index] : choiceSpritesRemake[index];
    }

    /// <summary>
    /// On a mode swap, both choice sprites are redrawn from the other sprite set.
    /// </summary>
    public override void Swap()
    {
        UpdateAlexChoiceSprite();
        UpdateBossChoiceSprite();
    }

    private void OnPause(bool pause)
    {
        if (pause) AudioManager.Instance.PauseMusic();
        else AudioManager.Instance.UnpauseMusic();
    }
}
