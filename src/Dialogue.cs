/*
 * Shows an NPC dialogue either automatically when the player touches its trigger or, in button
 * mode, when the player presses confirm while inside it. Trigger callbacks track whether a
 * grounded Alex is in range and show or hide an attention mark. Update polls the confirm button
 * only while that flag is set. Conversations go through one shared dialogue manager, which
 * receives ShowAttentionMark as a callback so the mark comes back after talking. onlyOnce together
 * with alreadyTalked blocks both repeat conversations and the mark after the first talk.
 */
using System;
using Assets.Scripts.EventCollider;
using Assets.Scripts.Manager;
using Rewired;
using UnityEngine;

public class Dialogue : AbstractDialogue
{
    [SerializeField]
    private bool onlyOnce;
    [SerializeField]
    private bool dogAchievement;
    [SerializeField]
    private bool limitedByCameraPosition;
    [SerializeField]
    private SpriteRenderer attentionMark;
    [SerializeField]
    private AbstractSoundSwap attentionMarkShowSound;
    [SerializeField]
    private AbstractSoundSwap attentionMarkHideSound;

    public DialogueLine[] lines;

    /// <summary>
    /// Minimum x distance ahead of CameraLimit for a camera-limited dialogue. For example, with the
    /// dialogue at x 20 and the limit at 15, the difference of 5 passes. At x 18 the difference is
    /// 3 and it fails.
    /// </summary>
    private static readonly float DISTANCE_TO_CAMERA_THRESHOLD = 4f;
    /// <summary>
    /// Shared by all instances and looked up only by the first one to wake.
    /// </summary>
    private static AbstractDialogueManager dialogueManager;

    private bool collidingWithAlex = false;
    private SpriteRenderer parentSpriteRenderer;
    private Player player;
    private Animator animator;
    private AudioSource audioSource;
    private bool alreadyCollidedWithAlex;
    /// <summary>
    /// Original untranslated texts, captured on the first translation so later language changes
    /// translate from the keys and not from already translated text.
    /// </summary>
    private string[] linesKeys;
    private bool alreadyTalked;

    private void Awake()
    {
        player = ReInput.players.GetPlayer(0);
        if (!dialogueManager)
        {
            dialogueManager = FindObjectOfType<AbstractDialogueManager>();
        }
        parentSpriteRenderer = GetComponentInParent<SpriteRenderer>();
        animator = GetComponentInChildren<Animator>(true);
        audioSource = GetComponent<AudioSource>();
    }

    protected override void Start()
    {
        base.Start();
        HideAttentionMark();
    }

    private void Update()
    {
        if (collidingWithAlex)
        {
            if (!PauseManager.Instance.Paused)
            {
                if (player.GetButtonDown("UI Confirm Dialog"))
                {
                    if (KeyboardRemappingManager.UIActive)
                    {
                        // The mark is hidden before alreadyTalked is set, because
                        // HideAttentionMark skips its animation once an onlyOnce dialogue has been
                        // talked.
                        HideAttentionMark();
                        if (!onlyOnce || !alreadyTalked)
                        {
                            alreadyTalked = true;
                            dialogueManager.StartConversation(this, ShowAttentionMark, true);

                            if (dogAchievement)
                            {
                                AchievementsManager.Instance.DogAchievement();
                            }
                        }
                    }
                }
            }
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (collision.TryGetComponent(out AlexMovementController alexMovementController))
        {
            // Collision dialogues react only on the first stay after each entry. Button dialogues
            // re-check every physics step so the mark can follow Alex's grounded state.
            if (!alreadyCollidedWithAlex || dialogueTrigger == DialogueTrigger.Button)
            {
                // Prevents dialogues from being read too early, and blocking the blinking barrier inappropriately
                if (!limitedByCameraPosition || (transform.position.x - CameraLimit.Instance.Position.x) > DISTANCE_TO_CAMERA_THRESHOLD)
                {
                    // Prevents player from talking to an NPC without being on the ground
                    if (!alexMovementController || alexMovementController.OnGround)
                    {
                        alreadyCollidedWithAlex = true;
                        if (dialogueTrigger is DialogueTrigger.Collision)
                        {
                            dialogueManager.StartConversation(this);
                            // The collider is removed so a Collision dialogue cannot start
                            // again.
                            Destroy(GetComponent<Collider2D>());
                        }
                        else if (dialogueTrigger is DialogueTrigger.Button && !collidingWithAlex)
                        {
                            ShowAttentionMark();
                            collidingWithAlex = true;
                        }
                    }
                    else
                    {
                        // Alex is in range but off the ground, so the mark stays hidden until he
                        // lands.
                        if (collidingWithAlex)
                        {
                            collidingWithAlex = false;
                            HideAttentionMark();
                        }
                    }
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            collidingWithAlex = false;
            HideAttentionMark();
            // Clearing the flag lets the next entry be handled as a first contact again.
            alreadyCollidedWithAlex = false;
        }
    }

    private void ShowAttentionMark()
    {
        if (!onlyOnce || !alreadyTalked)
        {
            // The mark sits at the parent's position, shifted by the manager's bounds offsets for
            // both the mark and the parent sprite.
            Vector3 offset = dialogueManager.BoundsOffset(attentionMark) + dialogueManager.BoundsOffset(parentSpriteRenderer);
            attentionMark.transform.position = transform.parent.position + offset;
            attentionMark.gameObject.SetActive(true);
            animator?.SetBool("out", false);
            AKUtils.PlaySoundIfNotNull(audioSource, attentionMarkShowSound);
        }
    }

    private void HideAttentionMark()
    {
        if (attentionMark && animator && animator.isActiveAndEnabled)
        {
            // A true "out" means the mark is already leaving, so the hide sound plays only once
            // per hide.
            if (!animator.GetBool("out"))
            {
                if(!onlyOnce || !alreadyTalked)
                {
                    animator.SetBool("out", true);
                    AKUtils.PlaySoundIfNotNull(audioSource, attentionMarkHideSound);
                }
            }
        }
    }

    public override void StartDialogue()
    {
        // The parameterless override, used through AbstractDialogue, returns control to Alex after
        // the conversation.
        StartDialogue(true);
    }

    public void StartDialogue(bool alexControlAfterConversation)
    {
        if (!onlyOnce || !alreadyTalked)
        {
            alreadyTalked = true;
            dialogueManager.StartConversation(this, null, alexControlAfterConversation);
        }
    }

    public void SetSpeaker(GameObject speaker)
    {
        foreach (DialogueLine line in lines)
        {
            line.Speaker = speaker;
        }
    }

    private void TranslateLines()
    {
        // Keys are captured only when none exist yet. For example, a line holding "greeting" is
        // stored as a key, and each later call sets the text to Translate("greeting"), so repeated
        // language changes never translate a translated string. Blank keys keep their current
        // text.
        if (linesKeys == null || (linesKeys != null && linesKeys.Length == 0))
        {
            linesKeys = new string[lines.Length];
            for (int i = 0; i < lines.Length; i++)
            {
                linesKeys[i] = lines[i].text;
            }
        }

        for (int i = 0; i < lines.Length; i++)
        {
            if (!String.IsNullOrWhiteSpace(linesKeys[i]))
            {
                lines[i].text = TranslationManager.Instance.Translate(linesKeys[i]);
            }
        }
    }

    public override void UpdateLanguage()
    {
        TranslateLines();
    }
}
