/*
 * Forwards calls to SetDialogueColors on the DialogueManager that Awake finds in the parents.
 */
using UnityEngine;

public class DialogueColorChanger : MonoBehaviour
{
    private DialogueManager dialogueManager;

    private void Awake()
    {
        dialogueManager = GetComponentInParent<DialogueManager>();
    }

    public void ChangeDialogueColors()
    {
        dialogueManager.SetDialogueColors();
    }
}
