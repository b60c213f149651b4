/*
 * Plays remake-style conversations. StartConversation normalizes and splits a Dialogue's lines
 * into the currentDialogue queue, takes control away from Alex and turns him toward the first
 * other speaker. Update then shows the head of the queue through a typewriter coroutine, sizing
 * the box by text length and placing it above or, when too high on screen, below the speaker. A
 * confirm press first completes the typing and a second one pops the line; when the queue is empty
 * EndConversation restores control, hides the box and runs the callbacks. charactersShown == -1
 * marks a head line that has not been shown yet.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Assets.Scripts.Manager;
using Assets.Scripts.NPC;
using Rewired;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;

public class DialogueManager : AbstractDialogueManager
{
    [SerializeField] private GameObject dialogueBox;
    [SerializeField] private TextMeshPro dialogueText;

    /// <summary>
    /// Local y of the text inside the box when the box sits normally; flippedTextPositionOffset is
    /// used when the box is mirrored below the speaker.
    /// </summary>
    [SerializeField] private float regularTextPositionOffset = -0.05f;
    [SerializeField] private float flippedTextPositionOffset = -0.21f;

    [SerializeField] [FormerlySerializedAs("bigDialogueBoxSprite")]
    private Sprite bigDialogueBoxRemakeSprite;

    [SerializeField]
    [FormerlySerializedAs("smallDialogueBoxSprite")]
    private Sprite smallDialogueBoxRemakeSprite;

    [SerializeField] private Sprite bigDialogueBoxRetroSprite;
    [SerializeField] private SpriteRenderer dialoguesSpriteRenderer;
    [SerializeField] private Sprite smallDialogueBoxRetroSprite;
    /// <summary>
    /// A line longer than maxCharactersForSmallDialogueBox gets the big box; lines longer than
    /// maxCharactersForBigDialogueBox are cut by words in AddLines.
    /// </summary>
    [SerializeField] private int maxCharactersForSmallDialogueBox;
    [SerializeField] private int maxCharactersForBigDialogueBox;

    [SerializeField] private GameObject arrowForSmallDialogueBox;
    [SerializeField] private GameObject arrowForBigDialogueBox;
    [SerializeField] private Vector2 offset;
    /// <summary>
    /// Characters typed per second; the minimum keeps 1f / typewriterSpeed finite, e.g. 20 gives
    /// 0.05 s per character.
    /// </summary>
    [SerializeField] [Min(0.1f)] private float typewriterSpeed;
    /// <summary>
    /// Greatest height of the box above the camera's y before the box is moved below the speaker
    /// and flipped.
    /// </summary>
    [SerializeField] private float maxRelativeDialogueBoxHeight;
    [SerializeField] private float reversedDialogueBoxOffset;

    [Header("Colors")] [SerializeField] private Color alexDialoguesBackgroundColor;

    [SerializeField] private Color alexDialoguesTextColor;
    [SerializeField] private Color NPCsDialoguesBackgroundColor;
    [SerializeField] private Color NPCsDialoguesTextColor;

    private SpriteRenderer dialogueBackground;
    private SpriteSwap dialogueSpriteSwap;
    private Dialogue activeDialogue;
    private Action callback;
    private bool alexControlAfterConversation;
    private Player player;
    /// <summary>
    /// Queue of lines still to show; index 0 is the line on screen.
    /// </summary>
    private readonly List<DialogueLine> currentDialogue = new List<DialogueLine>();
    /// <summary>
    /// False for button-triggered dialogues until the confirm button is released, so the press that
    /// opened the dialogue does not also advance it.
    /// </summary>
    private bool canConfirmDialogue;
    /// <summary>
    /// -1 means the head line has not been started; otherwise it is how many of its characters are
    /// visible.
    /// </summary>
    private int charactersShown;
    private Transform cameraTransform;
    private DialogueLine currentLine;
    private static readonly char SPACE = ' ';

    private void Awake()
    {
        player = ReInput.players.GetPlayer(0);

        dialogueBackground = dialogueBox.GetComponent<SpriteRenderer>();
        dialogueSpriteSwap = dialogueBox.GetComponent<SpriteSwap>();
        cameraTransform = Camera.main.transform;
    }

    private void Update()
    {
        // Nothing runs without an active conversation or while the game is paused.
        if (!activeDialogue ||
            Singleton<PauseManager>.Instance.Paused) return;

        // Blank lines are dropped before the empty check, one per frame, so several blank lines
        // take several frames to clear.
        CheckEmptyDialogueLine();

        if (currentDialogue.Count <= 0)
        {
            EndConversation();
            return;
        }

        if (charactersShown == -1)
        {
            ShowText(currentDialogue[0]);
        }

        // The release is checked before the press below, so after a release the next press in a
        // later frame is accepted.
        if (player.GetButtonUp("UI Confirm Dialog") &&
            KeyboardRemappingManager.UIActive)
        {
            canConfirmDialogue = true;
        }

        if (!canConfirmDialogue ||
            !player.GetButtonDown("UI Confirm Dialog") ||
            !KeyboardRemappingManager.UIActive) return;

        // First press shows the whole line at once and stops the typewriter and its sound; a press
        // on a fully shown line moves to the next one.
        if (charactersShown < currentDialogue[0].text.Length)
        {
            charactersShown = currentDialogue[0].text.Length;
            dialogueText.text = currentDialogue[0].text;
            StopAllCoroutines();
        }
        else
        {
            NextDialogueLine();
        }
    }

    public override void StartConversation(IDialogue dialogue, Action callback, bool alexControlAfterConversation,
        CinematicMovementType cinematicMovementType)
    {
        // The cast requires a Dialogue; any other IDialogue throws here.
        var dial = (Dialogue)dialogue;
        // Without Alex's cinematic movement or without lines, no conversation opens and both
        // callbacks run at once.
        if (AKUtils.AlexCinematicMovement() && dial.lines.Length != 0)
        {
            activeDialogue = dial;
            activeDialogue.enabled = false; // Deactivate dialogue to not re-call this method and cause loop

            AddLines(dial.lines);

            // Only the first controller found in this order is disabled; EndConversation restores
            // the same one.
            if (AKUtils.AlexMovementController())
            {
                AKUtils.AlexMovementController().enabled = false;
            }
            else if (AKUtils.AlexSwimController())
            {
                AKUtils.AlexSwimController().enabled = false;
            }
            else if (AKUtils.AlexCaneOfFlightMovement())
            {
                AKUtils.AlexCaneOfFlightMovement().enabled = false;
            }

            AKUtils.AlexPunchController().enabled = false;

            this.callback = callback;
            this.alexControlAfterConversation = alexControlAfterConversation;

            canConfirmDialogue = !DialogueTrigger.Button.Equals(dial.dialogueTrigger);
            // The next Update sees -1 and shows the first queued line.
            charactersShown = -1;

            // Activate Alex's idle animation
            var facing = CalculateFacing(dial);
            // Moving to his current position keeps Alex in place while he plays the given movement
            // type and turns to the computed facing.
            AKUtils.AlexCinematicMovement()
                .MoveToPosition(AKUtils.AlexCinematicMovement().transform.position,
                    cinematicMovementType, null, facing, cinematicMovementType);
        }
        else
        {
            callback?.Invoke();
            dial.afterDialogueAction?.Invoke();
        }

        // Runs in both branches, so an Npc is marked as spoken to even when its dialogue has no
        // lines.
        if (dial.TryGetComponent<Npc>(out var npc))
        {
            npc.SpokenTo();
        }
    }

    /// <summary>
    /// Public because other code closes a conversation early, such as GameController when Alex
    /// dies.
    /// </summary>
    public void EndConversation()
    {
        if (activeDialogue)
        {
            currentDialogue.Clear();
            // Only button-triggered dialogues are re-enabled; others stay disabled after they have
            // played once.
            if (DialogueTrigger.Button.Equals(activeDialogue.dialogueTrigger))
            {
                activeDialogue.enabled = true;
            }

            // afterDialogueAction runs before control is restored, and the caller's callback runs
            // last, after the box is hidden.
            activeDialogue.afterDialogueAction?.Invoke();
            activeDialogue = null;

            if (AKUtils.AlexMovementController())
            {
                AKUtils.AlexMovementController().enabled = alexControlAfterConversation;
            }
            else if (AKUtils.AlexSwimController())
            {
                AKUtils.AlexSwimController().enabled = alexControlAfterConversation;
            }
            else if (AKUtils.AlexCaneOfFlightMovement())
            {
                AKUtils.AlexCaneOfFlightMovement().enabled = alexControlAfterConversation;
            }

            AKUtils.AlexPunchController().enabled = alexControlAfterConversation;

            dialogueBox.SetActive(false);
            dialogueText.text = "";
            dialogueText.gameObject.SetActive(false);
            HudController.Instance.ItemSelectorState(true);

            callback?.Invoke();
        }
    }

    private void ShowText(DialogueLine line)
    {
        // When the box already shows exactly this text, nothing is reset and no new typewriter
        // starts.
        if (dialogueText.text == line.text) return;

        dialogueText.text = "";
        charactersShown = 0;

        // change size of the dialogue box depending on the length of the text
        if (line.text.Length > maxCharactersForSmallDialogueBox)
        {
            dialogueBackground.sprite =
                ModeSwapManager.RetroMode ? bigDialogueBoxRetroSprite : bigDialogueBoxRemakeSprite;
            dialogueSpriteSwap.classicSprite = bigDialogueBoxRetroSprite;
            dialogueSpriteSwap.remakeSprite = bigDialogueBoxRemakeSprite;
            arrowForBigDialogueBox.SetActive(true);
            arrowForSmallDialogueBox.SetActive(false);
        }
        else
        {
            dialogueBackground.sprite =
                ModeSwapManager.RetroMode ? smallDialogueBoxRetroSprite : smallDialogueBoxRemakeSprite;
            dialogueSpriteSwap.classicSprite = smallDialogueBoxRetroSprite;
            dialogueSpriteSwap.remakeSprite = smallDialogueBoxRemakeSprite;
            arrowForBigDialogueBox.SetActive(false);
            arrowForSmallDialogueBox.SetActive(true);
        }

        CalculateDialogueBoxPosition(line.Speaker.transform);
        currentLine = line;

        // Speaker colors are applied only outside retro mode.
        if (!ModeSwapManager.RetroMode)
        {
            SetDialogueColors();
        }

        dialogueBox.SetActive(true);
        dialogueText.gameObject.SetActive(true);
        StartCoroutine(TypewriterCoroutine());
    }

    private void CalculateDialogueBoxPosition(Transform speaker)
    {
        var speakerPosition = speaker.position;

        // A speaker child tagged "Dialogue Position" overrides the size-based placement below.
        var dialoguePosition = AKUtils.GetChildByTag(speaker, "Dialogue Position");

        if (dialoguePosition)
        {
            dialogueBox.transform.position = dialoguePosition.position;
            dialogueBackground.flipY = false;
            dialogueText.rectTransform.localPosition = new Vector3(dialogueText.rectTransform.localPosition.x,
                regularTextPositionOffset,
                dialogueText.rectTransform.localPosition.z);
            // Example: child at world y 3.5, camera at y 0 and a limit of 3; since 3.5 > 3 the box
            // is mirrored to the speaker's position minus the child's local offset and flipped.
            if (dialogueBox.transform.position.y - cameraTransform.position.y > maxRelativeDialogueBoxHeight)
            {
                dialogueBox.transform.position = new Vector2(speakerPosition.x, speakerPosition.y) -
                                                 new Vector2(dialoguePosition.localPosition.x,
                                                     dialoguePosition.localPosition.y);
                dialogueBackground.flipY = true;
                dialogueText.rectTransform.localPosition = new Vector3(dialogueText.rectTransform.localPosition.x,
                    flippedTextPositionOffset,
                    dialogueText.rectTransform.localPosition.z);
            }
        }
        else
        {
            // Without an anchor, the box rises by half the speaker's sprite, half the box sprite
            // and the configured offset; all three offsets add up before the height check.
            var totalOffset = BoundsOffset(speaker.GetComponentInChildren<SpriteRenderer>()) +
                              BoundsOffset(dialogueBackground)
                              + offset;
            dialogueBox.transform.position = new Vector2(speakerPosition.x, speakerPosition.y) + totalOffset;
            dialogueBackground.flipY = false;
            dialogueText.rectTransform.localPosition = new Vector3(dialogueText.rectTransform.localPosition.x,
                regularTextPositionOffset,
                dialogueText.rectTransform.localPosition.z);
            if (dialogueBox.transform.position.y - cameraTransform.position.y > maxRelativeDialogueBoxHeight)
            {
                // The same total offset is subtracted to place the box as far below the speaker as
                // it would have been above.
                dialogueBox.transform.position = new Vector2(speakerPosition.x, speakerPosition.y) - totalOffset;
                dialogueBackground.flipY = true;
                dialogueText.rectTransform.localPosition = new Vector3(dialogueText.rectTransform.localPosition.x,
                    flippedTextPositionOffset,
                    dialogueText.rectTransform.localPosition.z);
            }
        }
    }

    public void SetDialogueColors()
    {
        // The color depends on currentLine, so it must be set before this runs; ShowText assigns
        // it first.
        if (currentLine.IsAlex)
        {
            dialoguesSpriteRenderer.color = alexDialoguesBackgroundColor;
            dialogueText.color = alexDialoguesTextColor;
        }
        else
        {
            dialoguesSpriteRenderer.color = NPCsDialoguesBackgroundColor;
            dialogueText.color = NPCsDialoguesTextColor;
        }
    }

    private IEnumerator TypewriterCoroutine()
    {
        // The retro sound coroutine is created for every line but started only when the line has a
        // typewriter sound.
        var retroSound = RetroTypewriterSoundCoroutine();
        if (currentDialogue[0].typewriterSound)
        {
            StartCoroutine(retroSound);
        }
        // The checks end typing early when a press completed the line, the line was popped or the
        // queue emptied.
        while (charactersShown >= 0 && currentDialogue.Count > 0 &&
               charactersShown < currentDialogue[0].text.Length)
        {
            charactersShown++;
            dialogueText.text = currentDialogue[0].text.Substring(0, charactersShown);

            if (currentDialogue[0].typewriterSound)
            {
                var lastCharacter = currentDialogue[0].text[charactersShown - 1];
                // In remake mode a sound plays after each space and on the last character; for "Hi
                // there" at speed 10 that is at characters 3 and 8, over about 0.8 s.
                if (lastCharacter == SPACE || charactersShown == currentDialogue[0].text.Length)
                {
                    if (!ModeSwapManager.RetroMode)
                    {
                        AudioManager.Instance.PlayDialogueSound(currentDialogue[0].typewriterSound.Clip());
                    }
                }
            }

            yield return new WaitForSeconds(1f / typewriterSpeed);
        }

        // Ending the typing also silences the retro loop.
        StopCoroutine(retroSound);
    }

    /// <summary>
    /// In retro mode the sound repeats back to back for the whole typing time; it is started only
    /// for lines with a typewriterSound.
    /// </summary>
    private IEnumerator RetroTypewriterSoundCoroutine()
    {
        // Loops until stopped, waiting one clip length per cycle; outside retro mode it keeps
        // waiting but plays nothing, so a mode swap mid-line starts the sound.
        while (true)
        {
            if (ModeSwapManager.RetroMode)
            {
                AudioManager.Instance.PlayDialogueSound(currentDialogue[0].typewriterSound.Clip());
            }

            yield return new WaitForSeconds(currentDialogue[0].typewriterSound.Clip().length);
        }
    }

    public override Vector2 BoundsOffset(SpriteRenderer spriteRenderer)
    {
        var sprite = spriteRenderer.sprite;
        // Without a sprite, no offset is added.
        if (sprite == null)
        {
            return Vector2.zero;
        }

        var spriteBounds = new Rect(
            (sprite.textureRectOffset.x + sprite.textureRect.width / 2),
            (sprite.textureRectOffset.y + sprite.textureRect.height / 2),
            sprite.textureRect.width / sprite.pixelsPerUnit,
            sprite.textureRect.height / sprite.pixelsPerUnit);

        // Only a vertical offset is returned: half of the sprite height plus its pixel pivot, both
        // in units; a 32 px sprite at 16 pixels per unit with pivot y 0 gives (2 + 0) / 2 = 1.
        return new Vector2(0, (spriteBounds.size.y + sprite.pivot.y / sprite.pixelsPerUnit) / 2);
    }

    private void AddLines(DialogueLine[] lines)
    {
        // Replace ... with the character …
        var linesList = new List<DialogueLine>(lines);
        foreach (var line in linesList)
        {
            // DialogueLine is a class, so this rewrites the dialogue's own lines; running it again
            // is harmless because no "..." is left. The replacement comes before splitting so "."
            // does not break an ellipsis into three lines.
            line.text = line.text.Replace("...", "…");
        }

        // Split lines at a point, an ellipsis or new lines
        linesList = Split(linesList, ".");
        linesList = Split(linesList, "…");
        linesList = Split(linesList, "。");
        linesList = Split(linesList, "！");
        linesList = Split(linesList, "\n");

        // Split lines based on character count
        foreach (var line in linesList)
        {
            // Lines still too long for the big box are cut at spaces.
            if (line.text.Length > maxCharactersForBigDialogueBox)
            {
                currentDialogue.AddRange(SliceDialogueByTextSize(line));
            }
            else
            {
                currentDialogue.Add(line);
            }
        }
    }

    private List<DialogueLine> Split(List<DialogueLine> lines, string separator)
    {
        var result = new List<DialogueLine>();
        foreach (var line in lines)
        {
            // Each piece becomes a new DialogueLine with the same speaker and typewriter sound, so
            // only the pieces, not the dialogue's lines, are queued.
            var splitText = line.text.Split(new[] { separator }, System.StringSplitOptions.None);
            for (var i = 0; i < splitText.Length; i++)
            {
                if (i < splitText.Length - 1)
                {
                    result.Add(new DialogueLine(line.Speaker, splitText[i] + separator, line.typewriterSound));
                }
                else
                {
                    result.Add(new DialogueLine(line.Speaker, splitText[i], line.typewriterSound));
                }
            }
        }

        return result;
    }

    private List<DialogueLine> SliceDialogueByTextSize(DialogueLine line)
    {
        var lines = new List<DialogueLine>();
        var textBuilder = new StringBuilder();

        var separated = line.text.Split(' ');
        for (var i = 0; i < separated.Length; i++)
        {
            // Greedy word wrap counting one space per word; with a limit of 10, "aaaa bbbb cccc"
            // gives "aaaa bbbb" (9) and then "cccc", because 9 + 4 + 1 = 14 does not fit.
            if (textBuilder.Length + separated[i].Length + 1 <= maxCharactersForBigDialogueBox)
            {
                // It fits inside both of the boxes
                if (textBuilder.Length > 0)
                {
                    textBuilder.Append(SPACE);
                }
            }
            else
            {
                // It doesn't fit so we add it and create a new line
                lines.Add(new DialogueLine(line.Speaker, textBuilder.ToString(), line.typewriterSound));
                textBuilder.Clear();
            }

            // Previous word + next word (fits inside rhs)
            textBuilder.Append(separated[i]);
        }

        // The last words are kept unless nothing was collected.
        if (textBuilder.Length > 0)
        {
            lines.Add(new DialogueLine(line.Speaker, textBuilder.ToString(), line.typewriterSound));
        }

        return lines;
    }

    private void CheckEmptyDialogueLine()
    {
        // Whitespace-only lines would have nothing to type, so they are removed without being
        // shown.
        if (currentDialogue.Count > 0 && string.IsNullOrWhiteSpace(currentDialogue[0].text))
        {
            NextDialogueLine();
        }
    }

    private void NextDialogueLine()
    {
        // A typing coroutine still in its last wait would otherwise type the next line too.
        StopAllCoroutines();
        currentDialogue.RemoveAt(0);
        // The next Update shows the new head line.
        charactersShown = -1;
    }

    private HorizontalDirection CalculateFacing(Dialogue dialogue)
    {
        var result = HorizontalDirection.None;

        // Stops at the first line whose speaker is set and is not Alex; None stays when only Alex
        // speaks.
        for (var i = 0; i < dialogue.lines.Length && result == HorizontalDirection.None; i++)
        {
            if (dialogue.lines[i].Speaker && dialogue.lines[i].Speaker != AKUtils.Alex())
            {
                // Equal x counts as the speaker being on the left.
                result = dialogue.lines[i].Speaker.transform.position.x <= AKUtils.Alex().transform.position.x
                    ? HorizontalDirection.Left
                    : HorizontalDirection.Right;
            }
        }

        return result;
    }
}
