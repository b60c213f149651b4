/*
 * Runs a best-of-three Janken encounter. Entering the trigger walks Alex into place and starts a
 * dialogue, after which Alex is swapped for a match prefab and rounds begin. In each round the
 * player cycles a choice while one-shot match music plays, and Update resolves the round once the
 * music ends. The boss's choice comes from a configured opening sequence and then from
 * UnityEngine.Random; with the telepathy item, a flickering sprite shows that choice after
 * hesitationTime. Public methods such as FinishMatch, EvaluateResults and StartFight drive the
 * later steps, ending in another round, a fight, a victory or Alex's defeat.
 */
using System.Collections;
using Assets.Scripts.Manager;
using Rewired;
using UnityEngine;

public class MellatroClassic : MonoBehaviour
{
    [SerializeField]
    private bool fightAfterJankenBattle;

    [Space(20), Header("Alex prefabs")]
    [SerializeField]
    private GameObject alexMellatroPrefab;
    [SerializeField]
    private GameObject alexPrefab;

    [Space(20), Header("Scene Objects")]
    [SerializeField]
    private Transform alexPosition;
    [SerializeField]
    private SpriteRenderer alexChoiceSpriteRenderer;
    [SerializeField]
    private SpriteRenderer bossChoiceSpriteRenderer;
    [SerializeField]
    private SpriteRenderer[] matchesIconsRenderers;
    [SerializeField]
    private GameObject boss;
    [SerializeField]
    private GameObject bossFight;

    [Space(20), Header("Sprites")]
    [SerializeField]
    private Sprite winIcon;
    [SerializeField]
    private Sprite loseIcon;
    [SerializeField]
    private Sprite[] choiceSprites;

    [Space(20), Header("Audio")]
    [SerializeField]
    private AudioClip selectSfx;
    [SerializeField]
    private AudioClip jankenMatchMusic;

    [Space(20), Header("Particles")]
    [SerializeField]
    private ParticlesSwap explosionParticles;

    [Space(20), Header("Dialogues")]
    [SerializeField]
    private DialogueClassic winDialogue;
    [SerializeField]
    private DialogueClassic loseDialogue;
    [SerializeField]
    private DialogueClassic drawDialogue;
    [SerializeField]
    private DialogueClassic fightDialogue;
    [SerializeField]
    private DialogueClassic alexDiesDialogue;

    [Space(20), Header("Randomness")]
    [SerializeField]
    private byte randomSeed;
    [SerializeField]
    private JankenChoice[] firstChoices;

    [Space(20), Header("Telepathy")]
    [SerializeField, Tooltip("How much time the boss spends deciding his choice")]
    private float hesitationTime;
    [SerializeField, Tooltip("How much time every non-final choice is being shown")]
    private float bossNonFinalChoiceTime;

    /// <summary>
    /// One slot per decided round; draws never fill a slot.
    /// </summary>
    private readonly MatchResult[] matchsResults = new MatchResult[3];

    private DialogueClassic dialogueClassic;
    private Player player;

    /// <summary>
    /// Index into choiceSprites and into the JankenChoice values, kept in the range 0 to 2 by
    /// HandleUserInput.
    /// </summary>
    private byte alexChoice;
    private byte bossChoiceIndex;
    private bool choosing;
    private Animator alexMellatroAnimator;
    private Animator bossMellatroAnimator;
    /// <summary>
    /// The boss choice fixed by HesitationCoroutine. While it is null, ResolveMatch draws one
    /// itself.
    /// </summary>
    private JankenChoice? telepathyChoice;
    /// <summary>
    /// Count of decided rounds, which is also the next free slot in matchsResults.
    /// </summary>
    private byte currentMatch;
    private MatchResult lastResult;
    private IEnumerator choiceChangingCoroutine;
    private GameObject alexMellatro;
    private bool playingMatchMusic;

    #region Engine Callbacks
    private void Start()
    {
        PauseManager.Instance.pauseDelegate += OnPause;
        // Seeds the global UnityEngine.Random with the configured byte, so the boss's random
        // choices repeat for the same seed as long as nothing else draws from it.
        Random.InitState(randomSeed);
        player = ReInput.players.GetPlayer(0);
        dialogueClassic = GetComponent<DialogueClassic>();
        boss.SetActive(false);
        bossFight.SetActive(false);
        alexChoiceSpriteRenderer.gameObject.SetActive(false);
        bossChoiceSpriteRenderer.gameObject.SetActive(false);
    }

    private void Update()
    {
        // While the music plays, the player may change the choice. The first frame after it ends
        // resolves the round, and the resolution clears choosing.
        if (choosing)
        {
            if (playingMatchMusic)
            {
                HandleUserInput();
            }
            else
            {
                ResolveMatch();
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.CompareTag("Player"))
        {
            AKUtils.AlexCinematicMovement().MoveToPosition(alexPosition.position, CinematicMovementType.Walk, StartDialogue, HorizontalDirection.Right, CinematicMovementType.Idle);
            // Handles the push to enable Alex to walk beyond the blinking margin
            foreach (var ownCollider in GetComponents<Collider2D>())
            {
                // Removing every own collider also keeps the encounter from starting twice.
                Destroy(ownCollider);
            }
            AKUtils.DestroyEnemiesExcepting(bossFight);
        }
    }

    private void OnDestroy()
    {
        // Pairs with the subscription in Start, so PauseManager keeps no delegate to a destroyed
        // object.
        PauseManager.Instance.pauseDelegate -= OnPause;
    }
    #endregion

    #region Methods
    public void StartDialogue()
    {
        dialogueClassic.StartDialogue(false);
        boss.SetActive(true);
        AudioManager.Instance.StopMusic();
    }

    public void PresentationDialogueFinished()
    {
        // Object.Destroy takes effect at the end of the frame, so Alex's position can still be
        // read on the next line.
        Destroy(AKUtils.Alex());
        alexMellatro = Instantiate(alexMellatroPrefab, AKUtils.Alex().transform.position, Quaternion.identity);
        alexMellatroAnimator = alexMellatro.GetComponentInChildren<Animator>();
        bossMellatroAnimator = boss.GetComponentInChildren<Animator>();
        StartMatch();
    }

    private void StartMatch()
    {
        choosing = true;
        AudioManager.Instance.StopMusic();
        PauseManager.Instance.PauseMenuAvailable = false;
        alexMellatroAnimator.SetInteger("choice", -1);
        bossMellatroAnimator.SetInteger("choice", -1);
        alexChoiceSpriteRenderer.gameObject.SetActive(true);
        bossChoiceSpriteRenderer.gameObject.SetActive(InventoryManager.Instance.HasItem(ItemType.TelepathyBall));
        // The enumerator is kept so HesitationCoroutine can stop this exact instance.
        choiceChangingCoroutine = ChoiceChangingCoroutine();
        StartCoroutine(choiceChangingCoroutine);
        StartCoroutine(HesitationCoroutine());
        // StartCoroutine runs MatchMusicCoroutine up to its first yield at once, so
        // playingMatchMusic is already true before the next Update and the round is not resolved
        // immediately.
        StartCoroutine(MatchMusicCoroutine());
    }

    private void HandleUserInput()
    {
        if (player.GetButtonDown("UI Up") || player.GetButtonDown("UI Down"))
        {
            if (KeyboardRemappingManager.UIActive)
            {
                if (player.GetButtonDown("UI Up"))
                {
                    alexChoice++;
                }
                else
                {
                    alexChoice--;
                }

                AudioManager.Instance.PlaySound(selectSfx);
                // Byte arithmetic wraps. UI Down from 0 gives 255, which maps to 2, and UI Up from
                // 2 gives 3, which maps to 0, so the choice cycles through 0, 1 and 2.
                if (alexChoice == byte.MaxValue)
                {
                    alexChoice = 2;
                }
                else if (alexChoice == 3)
                {
                    alexChoice = 0;
                }

                UpdateAlexChoiceSprite();
            }
        }
    }

    private void UpdateAlexChoiceSprite()
    {
        alexChoiceSpriteRenderer.sprite = choiceSprites[alexChoice];
    }

    private void ResolveMatch()
    {
        // Uses the telepathy choice once HesitationCoroutine has set it; otherwise the boss choice
        // is drawn now.
        JankenChoice bossChoice = telepathyChoice ?? PseudoRandomChoice();
        choosing = false;
        alexChoiceSpriteRenderer.gameObject.SetActive(false);
        bossChoiceSpriteRenderer.gameObject.SetActive(false);
        // A decided round writes its slot and advances currentMatch. When neither choice beats the
        // other, only lastResult changes, to Unplayed.
        if (((JankenChoice)alexChoice).Beats(bossChoice))
        {
            matchsResults[currentMatch] = MatchResult.Win;
            currentMatch++;
            lastResult = MatchResult.Win;
        }
        else if (bossChoice.Beats((JankenChoice)alexChoice))
        {
            matchsResults[currentMatch] = MatchResult.Lose;
            currentMatch++;
            lastResult = MatchResult.Lose;
        }
        else
        {
            lastResult = MatchResult.Unplayed;
        }
        // The animators receive the final choices; -1, set in StartMatch, is their value while the
        // player is choosing.
        alexMellatroAnimator.SetInteger("choice", alexChoice);
        bossMellatroAnimator.SetInteger("choice", (int)bossChoice);
    }

    public void FinishMatch()
    {
        UpdateMatchesIcons();
        switch (lastResult)
        {
            case MatchResult.Win:
                // Alex regains control after the dialogue only when the series is decided; a draw
                // never returns it.
                winDialogue.StartDialogue(!RoundsLeft());
                break;
            case MatchResult.Lose:
                loseDialogue.StartDialogue(!RoundsLeft());
                break;
            case MatchResult.Unplayed:
                drawDialogue.StartDialogue(false);
                break;
            default:
                break;
        }
    }

    public void EvaluateResults()
    {
        StartCoroutine(EvaluateResultsCoroutine());
    }

    IEnumerator EvaluateResultsCoroutine()
    {
        if (RoundsLeft())
        {
            StartMatch();
        }
        else
        {
            foreach (var renderer in matchesIconsRenderers)
            {
                renderer.gameObject.SetActive(false);
            }
            // The last decided round is the one that reached two wins or two losses, so it tells
            // who won the series. For example, Win, Lose, Win leaves currentMatch at 3, and slot 2
            // holds Win.
            if (matchsResults[currentMatch - 1] == MatchResult.Win)
            {
                if (fightAfterJankenBattle)
                {
                    yield return new WaitForEndOfFrame();
                    fightDialogue.StartDialogue();
                }
                else
                {
                    // Without a follow-up fight, the boss objects are removed and the regular Alex
                    // replaces the match prefab.
                    explosionParticles?.Spawn(boss.transform.position);
                    Destroy(alexMellatro);
                    Destroy(boss);
                    Destroy(bossFight);
                    EnableAlexMovement();
                }
            }
            else
            {
                yield return new WaitForEndOfFrame();
                alexDiesDialogue.StartDialogue();
            }
        }
    }

    public void StartFight()
    {
        BossHead head = bossFight.GetComponentInChildren<BossHead>();
        boss.SetActive(false);
        bossFight.SetActive(true);
        Destroy(alexMellatro);
        EnableAlexMovement();
        if (head)
        {
            head.PlayMusic();
        }
    }

    public void PetrifyAlex()
    {
        alexMellatroAnimator.SetTrigger("petrification");
    }

    #region Internal Methods
    private void UpdateMatchesIcons()
    {
        // Only decided slots get an icon sprite; other slots keep their current sprite.
        for (int i = 0; i < matchsResults.Length; i++)
        {
            if (matchsResults[i] == MatchResult.Win)
            {
                matchesIconsRenderers[i].sprite = winIcon;
            }
            else if (matchsResults[i] == MatchResult.Lose)
            {
                matchesIconsRenderers[i].sprite = loseIcon;
            }
        }
    }

    private bool RoundsLeft()
    {
        byte wins = 0;
        byte loses = 0;
        for (int i = 0; i < matchsResults.Length; i++)
        {
            if (matchsResults[i] == MatchResult.Win)
            {
                wins++;
            }
            else if (matchsResults[i] == MatchResult.Lose)
            {
                loses++;
            }
        }
        // For example, Win and Lose give 1 and 1, so another round is played; Win and Win give 2
        // wins and end the series.
        return wins < 2 && loses < 2;
    }

    private JankenChoice PseudoRandomChoice()
    {
        JankenChoice bossChoice;
        // firstChoices scripts the boss's opening choices in order, and bossChoiceIndex carries
        // across rounds. After that, Random.Range with an exclusive int maximum yields 0, 1 or 2.
        if (bossChoiceIndex < firstChoices.Length)
        {
            bossChoice = firstChoices[bossChoiceIndex];
            bossChoiceIndex++;
        }
        else
        {
            bossChoice = (JankenChoice)Random.Range(0, 3);
        }
        return bossChoice;
    }

    private IEnumerator ChoiceChangingCoroutine()
    {
        while (true)
        {
            // Only a changed sprite yields. A repeated draw loops again in the same frame, so the
            // shown choice changes every bossNonFinalChoiceTime seconds.
            Sprite choice = choiceSprites[Random.Range(0, 3)];
            if (choice != bossChoiceSpriteRenderer.sprite)
            {
                bossChoiceSpriteRenderer.sprite = choice;
                yield return new WaitForSeconds(bossNonFinalChoiceTime);
            }
        }
    }

    private IEnumerator HesitationCoroutine()
    {
        yield return new WaitForSeconds(hesitationTime);
        // Stops the flicker, then fixes and shows the boss choice. choiceSprites must follow the
        // JankenChoice order for the shown sprite to match the choice.
        StopCoroutine(choiceChangingCoroutine);
        telepathyChoice = PseudoRandomChoice();
        bossChoiceSpriteRenderer.sprite = choiceSprites[(int)telepathyChoice];
    }

    private IEnumerator MatchMusicCoroutine()
    {
        AudioManager.Instance.PlayOneShotMusic(jankenMatchMusic);
        playingMatchMusic = true;
        // Waiting for the clip's length makes the input window end with the music.
        yield return new WaitForSeconds(jankenMatchMusic.length);
        playingMatchMusic = false;
    }

    private void EnableAlexMovement()
    {
        // The regular Alex prefab is recreated where the match prefab's animator stands.
        Instantiate(alexPrefab, alexMellatroAnimator.transform.position, Quaternion.identity);
    }

    private void OnPause(bool pause)
    {
        // The game's pause affects the music only while a round's match music is playing.
        if (playingMatchMusic)
        {
            if (pause)
            {
                AudioManager.Instance.PauseMusic();
            }
            else
            {
                AudioManager.Instance.UnpauseMusic();
            }
        }
    }
    #endregion
    #endregion
}
