/*
 * Plays a list of plain text lines through the shared dialogue manager, either when the player
 * first enters its trigger in collision mode or whenever StartDialogue is called.
 */
using System;
using Assets.Scripts.EventCollider;
using Assets.Scripts.Manager;
using UnityEngine;

public class DialogueClassic : AbstractDialogue

{
    [TextArea(0, 100)]
    public string[] lines;

    /// <summary>
    /// Shared across instances, and only the first instance to wake looks it up.
    /// </summary>
    private static AbstractDialogueManager dialogueManager;

    private string[] linesKeys;

    private void Awake()
    {
        if (!dialogueManager)
        {
            dialogueManager = FindObjectOfType<AbstractDialogueManager>();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Trigger callbacks also reach disabled components, so a disabled dialogue is excluded
        // explicitly.
        if (enabled && collision.CompareTag("Player"))
        {
            if (dialogueTrigger is DialogueTrigger.Collision)
            {
                // The trigger is removed so a Collision dialogue cannot start again.
                Destroy(GetComponent<Collider2D>());
                StartDialogue();
            }
        }
    }

    public override void StartDialogue()
    {
        // The overload lets a caller keep control away from Alex after the conversation, as the
        // Mellatro match does for its presentation and draw dialogues.
        StartDialogue(true);
    }

    public void StartDialogue(bool alexControlAfterConversation)
    {
        dialogueManager.StartConversation(this, null, alexControlAfterConversation);
    }

    private void TranslateLines()
    {
        // Avoid translation of already preloaded texts
        if (linesKeys == null || (linesKeys != null && linesKeys.Length == 0))
        {
            linesKeys = new string[lines.Length];
            for (int i = 0; i < lines.Length; i++)
            {
                linesKeys[i] = lines[i];
            }
        }

        for (int i = 0; i < lines.Length; i++)
        {
            if (!String.IsNullOrWhiteSpace(linesKeys[i]))
            {
                lines[i] = TranslationManager.Instance.Translate(linesKeys[i]);
            }
        }
    }

    public override void UpdateLanguage()
    {

    }
}
