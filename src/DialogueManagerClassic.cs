/*
 * Plays classic conversations through a ClassicDialogueBox. StartConversation queues the
 * dialogue's strings, freezes Alex when a movement controller exists and shows the first string.
 * Update drops the head on confirm once the box animation has finished and shows the next; an
 * empty queue ends the conversation, closes the box, runs afterDialogueAction, restores control
 * and calls the callback.
 */
using System;
using System.Collections.Generic;
using Rewired;
using UnityEngine;

public class DialogueManagerClassic : AbstractDialogueManager
{
    public ClassicDialogueBox dialogueBox;
    private List<string> currentDialogue;
    private DialogueClassic activeDialogue;
    private bool alexControlAfterConversation;
    private Action callback;
    private Player player;

    private void Awake()
    {
        currentDialogue = new List<string>();
    }

    private void Start()
    {
        player = ReInput.players.GetPlayer(0);
    }

    private void Update()
    {
        if (activeDialogue)
        {
            if (currentDialogue.Count > 0)
            {
                // Presses during the box animation are ignored, so a line cannot be skipped before
                // it is fully shown.
                if (player.GetButtonDown("UI Confirm Dialog") && dialogueBox.AnimationFinished &&
                    Assets.Scripts.Manager.KeyboardRemappingManager.UIActive)
                {
                    currentDialogue.RemoveAt(0);
                    if (currentDialogue.Count > 0)
                    {
                        ShowText(currentDialogue[0]);
                    }
                }
            }
            else
            {
                // Reached on the frame after the last line is removed.
                EndConversation();
            }
        }
    }

    public override void StartConversation(IDialogue dialogue, Action callback, bool alexControlAfterConversation,
        CinematicMovementType cinematicMovementType)
    {
        var dial = (DialogueClassic)dialogue;

        activeDialogue = dial;
        this.alexControlAfterConversation = alexControlAfterConversation;
        // Disabled so the trigger does not start the same conversation again while it plays.
        activeDialogue.enabled = false; // Deactivate dialogue to not re-call this method and cause loop

        currentDialogue.AddRange(dial.lines);

        // Movement and punch are switched together, and only when a movement controller is
        // present; EndConversation uses the same check.
        if (AKUtils.AlexMovementController())
        {
            AKUtils.AlexMovementController().enabled = false;
            AKUtils.AlexPunchController().enabled = false;
        }

        this.callback = callback;

        // The queue must hold at least one line here, as it is read without a check.
        ShowText(currentDialogue[0]);
    }

    private void EndConversation()
    {
        dialogueBox.End();
        activeDialogue.afterDialogueAction?.Invoke();

        activeDialogue = null;

        if (AKUtils.AlexMovementController())
        {
            AKUtils.AlexMovementController().enabled = alexControlAfterConversation;
            AKUtils.AlexPunchController().enabled = alexControlAfterConversation;
        }

        callback?.Invoke();
    }

    private void ShowText(string line)
    {
        dialogueBox.ShowText(line);
    }

    /// <summary>
    /// Classic boxes get no offset from the speaker's sprite.
    /// </summary>
    public override Vector2 BoundsOffset(SpriteRenderer spriteRenderer)
    {
        return Vector2.zero;
    }
}
