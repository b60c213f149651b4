/*
 * Presents one rock-paper-scissors round against a boss. The caller has already decided the
 * choices and the result, and this class only shows them. ResolveConflict locks mode swapping and
 * the pause menu, mutes ambient and environment audio, shows both choices with art for the active
 * mode and starts the background track. Two chained coroutines then reveal the outcome and
 * scoreboard, run the outcome animators and, after the last delay, hide everything, unlock
 * swapping and pausing, restore audio in remake mode and invoke the callback. Remake art uses
 * separate child renderers switched on and off, while retro art swaps the sprite on one shared
 * renderer.
 */
using Assets.Scripts.Manager;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Serialization;

public class BossMatchManager : MonoBehaviour {
    #region Animation
    [Header("Animation")]
    [SerializeField]
    private GameObject jankenMatchAnimation;
    [SerializeField]
    private GameObject alexChoice;
    [SerializeField]
    private GameObject bossChoice;
    [SerializeField]
    private GameObject alexWinsAnimation;
    [SerializeField]
    private GameObject bossWinsAnimation;
    [SerializeField]
    private GameObject drawAnimation;
    #endregion
    #region Alex Choices
    [Header("Alex Choices")]
    [FormerlySerializedAs("alexRock")]
    [SerializeField]
    private SpriteRenderer alexRockRemake;
    [FormerlySerializedAs("alexPaper")]
    [SerializeField]
    private SpriteRenderer alexPaperRemake;
    [FormerlySerializedAs("alexScissors")]
    [SerializeField]
    private SpriteRenderer alexScissorsRemake;
    [SerializeField]
    private Sprite alexRockRetro;
    [SerializeField]
    private Sprite alexPaperRetro;
    [SerializeField]
    private Sprite alexScissorsRetro;
    #endregion
    #region Boss Choices
    [Header("Boss Choices")]
    [FormerlySerializedAs("bossRock")]
    [SerializeField]
    private SpriteRenderer bossRockRemake;
    [FormerlySerializedAs("bossPaper")]
    [SerializeField]
    private SpriteRenderer bossPaperRemake;
    [FormerlySerializedAs("bossScissors")]
    [SerializeField]
    private SpriteRenderer bossScissorsRemake;
    [SerializeField]
    private Sprite bossRockRetro;
    [SerializeField]
    private Sprite bossPaperRetro;
    [SerializeField]
    private Sprite bossScissorsRetro;
    #endregion
    #region Timing
    [Header("Timing")]
    [SerializeField]
    private float resolutionDelay;
    [SerializeField]
    private float endMatchDelay;
    [SerializeField]
    private float exitDelay;
    #endregion
    #region Scoreboard
    [Header("Scoreboard")]
    [SerializeField]
    private GameObject[] winMarkers;
    [SerializeField]
    private GameObject[] loseMarkers;
    #endregion
    #region Audio
    [Header("Audio")]
    [SerializeField]
    private AbstractSoundSwap matchBackgroundMusic;
    [SerializeField]
    private AbstractSoundSwap winMusic;
    [SerializeField]
    private AbstractSoundSwap loseMusic;
    [SerializeField]
    private AbstractSoundSwap drawMusic;
    #endregion

    private Animator alexWinsAnimator;
    private Animator bossWinsAnimator;
    private Animator drawAnimator;

    /// <summary>
    /// Start positions captured in Awake and written back before each outcome is shown, so each
    /// outcome object starts from where it was placed.
    /// </summary>
    private Vector3 alexWinsPosition;
    private Vector3 bossWinsPosition;
    private Vector3 drawPosition;

    private SpriteRenderer alexSpriteRenderer;
    private SpriteRenderer bossSpriteRenderer;

    /// <summary>
    /// The shared renderers' starting sprites, put back on the remake path because the retro path
    /// overwrites them.
    /// </summary>
    private Sprite alexDefaultRemakeSprite;
    private Sprite bossDefaultRemakeSprite;

    private Canvas canvas;

    private void Awake() {
        alexWinsAnimator = alexWinsAnimation.GetComponent<Animator>();
        bossWinsAnimator = bossWinsAnimation.GetComponent<Animator>();
        drawAnimator = drawAnimation.GetComponent<Animator>();

        alexWinsPosition = alexWinsAnimation.transform.localPosition;
        bossWinsPosition = bossWinsAnimation.transform.localPosition;
        drawPosition = drawAnimation.transform.localPosition;

        alexSpriteRenderer = alexChoice.GetComponent<SpriteRenderer>();
        bossSpriteRenderer = bossChoice.GetComponent<SpriteRenderer>();

        alexDefaultRemakeSprite = alexSpriteRenderer.sprite;
        bossDefaultRemakeSprite = bossSpriteRenderer.sprite;

        // includeInactive is true, so the canvas is found even if it starts disabled.
        canvas = GetComponentInChildren<Canvas>(true);
    }

    private void Start() {
        // The subscription made here is removed in OnDestroy.
        Singleton<PauseManager>.Instance.pauseDelegate += OnPause;
    }

    private void OnDestroy() {
        Singleton<PauseManager>.Instance.pauseDelegate -= OnPause;
    }

    public void ResolveConflict(JankenChoice alexChoice, JankenChoice bossChoice, MatchResult[] results, MatchResult currentResult, Action callback) {
        // Passing true keeps the reverb flag, so RestoreReverb in EndMatch can bring the reverb
        // back.
        AudioManager.Instance.DisableReverb(true);
        AudioManager.Instance.DisableAmbientAndEnvironment();
        Singleton<ModeSwapManager>.Instance.SwapAvailable(false);
        Singleton<PauseManager>.Instance.PauseMenuAvailable = false;

        AudioManager.Instance.PlayTripleMusic(matchBackgroundMusic);
        jankenMatchAnimation.SetActive(true);
        this.alexChoice.SetActive(true);
        this.bossChoice.SetActive(true);

        // True when exactly one of RetroMode and ImminentSwap holds. Example: remake mode with
        // ImminentSwap set takes the retro branch, and retro mode with ImminentSwap set takes the
        // remake branch.
        if ((ModeSwapManager.RetroMode && !ModeSwapManager.ImminentSwap) || (!ModeSwapManager.RetroMode && ModeSwapManager.ImminentSwap)) {
            // The remake child renderers are hidden so only the shared renderer's retro sprite
            // shows.
            alexRockRemake.gameObject.SetActive(false);
            this.alexPaperRemake.gameObject.SetActive(false);
            this.alexScissorsRemake.gameObject.SetActive(false);

            this.bossRockRemake.gameObject.SetActive(false);
            this.bossPaperRemake.gameObject.SetActive(false);
            this.bossScissorsRemake.gameObject.SetActive(false);

            SetChoiceSpriteRetro(alexChoice, alexSpriteRenderer, alexRockRetro, alexPaperRetro, alexScissorsRetro);
            SetChoiceSpriteRetro(bossChoice, bossSpriteRenderer, bossRockRetro, bossPaperRetro, bossScissorsRetro);
        } else {
            alexSpriteRenderer.sprite = alexDefaultRemakeSprite;
            bossSpriteRenderer.sprite = bossDefaultRemakeSprite;
            SetChoiceSpriteRemake(alexChoice, alexRockRemake, alexPaperRemake, alexScissorsRemake);
            SetChoiceSpriteRemake(bossChoice, bossRockRemake, bossPaperRemake, bossScissorsRemake);
        }

        StartCoroutine(ResolutionCoroutine(currentResult, callback, results));
    }

    /// <summary>
    /// Hides all three renderers and then shows the match. A value other than the three cases
    /// leaves none visible.
    /// </summary>
    private void SetChoiceSpriteRemake(JankenChoice choice, SpriteRenderer rock, SpriteRenderer paper, SpriteRenderer scissors) {
        rock.gameObject.SetActive(false);
        paper.gameObject.SetActive(false);
        scissors.gameObject.SetActive(false);

        switch (choice) {
            case JankenChoice.Rock:
                rock.gameObject.SetActive(true);
                break;
            case JankenChoice.Paper:
                paper.gameObject.SetActive(true);
                break;
            case JankenChoice.Scissors:
                scissors.gameObject.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// A value other than the three cases leaves the renderer's previous sprite in place.
    /// </summary>
    private void SetChoiceSpriteRetro(JankenChoice choice, SpriteRenderer spriteRenderer, Sprite rock, Sprite paper, Sprite scissors) {
        switch (choice) {
            case JankenChoice.Rock:
                spriteRenderer.sprite = rock;
                break;
            case JankenChoice.Paper:
                spriteRenderer.sprite = paper;
                break;
            case JankenChoice.Scissors:
                spriteRenderer.sprite = scissors;
                break;
        }
    }

    private IEnumerator ResolutionCoroutine(MatchResult result, Action callback, MatchResult[] results) {
        yield return new WaitForSeconds(resolutionDelay);

        alexChoice.SetActive(false);
        bossChoice.SetActive(false);

        // Any result other than Win or Lose is shown as a draw.
        if (result == MatchResult.Win) {
            alexWinsAnimation.transform.localPosition = alexWinsPosition;
            alexWinsAnimation.SetActive(true);
            AudioManager.Instance.PlayOneShotDualMusic(winMusic);
        } else if (result == MatchResult.Lose) {
            bossWinsAnimation.transform.localPosition = bossWinsPosition;
            bossWinsAnimation.SetActive(true);
            AudioManager.Instance.PlayOneShotDualMusic(loseMusic);
        } else {
            drawAnimation.transform.localPosition = drawPosition;
            drawAnimation.SetActive(true);
            AudioManager.Instance.PlayOneShotDualMusic(drawMusic);
        }

        ShowScoreboard(results);

        // Chained rather than awaited, so ResolutionCoroutine ends here while EndMatch runs on its
        // own.
        StartCoroutine(EndMatch(callback));
    }

    /// <summary>
    /// The outcome animators are on only during the exitDelay window, after which they are switched
    /// off and every match object is hidden.
    /// </summary>
    private IEnumerator EndMatch(Action callback) {
        yield return new WaitForSeconds(endMatchDelay);

        alexWinsAnimator.enabled = true;
        bossWinsAnimator.enabled = true;
        drawAnimator.enabled = true;

        yield return new WaitForSeconds(exitDelay);

        alexWinsAnimator.enabled = false;
        bossWinsAnimator.enabled = false;
        drawAnimator.enabled = false;

        this.jankenMatchAnimation.SetActive(false);
        this.alexWinsAnimation.SetActive(false);
        this.bossWinsAnimation.SetActive(false);
        this.drawAnimation.SetActive(false);

        Singleton<ModeSwapManager>.Instance.SwapAvailable(true);
        Singleton<PauseManager>.Instance.PauseMenuAvailable = true;

        // In retro mode nothing is restored here, since Swap sets the ambient, environment and
        // reverb levels when the mode changes back.
        if (!ModeSwapManager.RetroMode) {
            AudioManager.Instance.EnableAmbientAndEnvironment();
            AudioManager.Instance.RestoreReverb();
        }

        // The callback runs last, after swapping and the pause menu are unlocked again.
        callback.Invoke();
    }

    /// <summary>
    /// Result i lights marker i, so both marker arrays need at least as many entries as results.
    /// Draws light no marker, and markers are only switched on, never cleared here.
    /// </summary>
    private void ShowScoreboard(MatchResult[] results) {
        for (int i = 0; i < results.Length; i++) {
            if (results[i] == MatchResult.Win) {
                winMarkers[i].SetActive(true);
            } else if (results[i] == MatchResult.Lose) {
                loseMarkers[i].SetActive(true);
            }
        }
    }

    /// <summary>
    /// The match canvas is hidden while the game is paused and shown again on unpause.
    /// </summary>
    public void OnPause(bool pause) {
        if (this.canvas) {
            this.canvas.gameObject.SetActive(!pause);
        }
    }
}
