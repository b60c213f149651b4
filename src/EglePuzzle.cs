/*
 * Pink puzzle for an eagle. A correct sequence sets the animator's free flag and grants the
 * prisoner achievement, while a wrong one keeps a partial restart. When the eagle reaches its
 * stand_idle state and Alex is on the ground, its dialogue starts once. Finishing the dialogue
 * sets the static startFree flag, so the next Start skips straight to the free state.
 */
using Assets.Scripts.EventCollider;
using Assets.Scripts.Manager;
using System;
using System.Collections;
using UnityEngine;

public class EglePuzzle : PinkPuzzle
{
    [SerializeField] private Animator eagleAnimator;
    [SerializeField] private AbstractDialogue eagleDialogue;

    public static bool startFree = false;

    private bool dialogueStarted = false;

    private IEnumerator Start()
    {
        // Waits one frame before reading startFree and the inventory.
        yield return null;
        if (startFree)
        {
            // Without the letter in the inventory, runs the dialogue's follow-up action directly
            // instead of replaying the dialogue.
            if (!InventoryManager.Instance.HasItem(ItemType.PersonalLetterToKingOfNibama))
            {
                eagleDialogue.afterDialogueAction.Invoke();
            }
            eagleAnimator.SetTrigger("startFree");
            Destroy(this);
        }
    }

    private void Update()
    {
        if (eagleAnimator.GetCurrentAnimatorStateInfo(0).IsName("stand_idle") && AKUtils.AlexMovementController() && AKUtils.AlexMovementController().OnGround && !dialogueStarted)
        {
            dialogueStarted = true;
            eagleDialogue.StartDialogue();
        }
    }

    public override void CorrectSequence()
    {
        eagleAnimator.SetBool("free", true);
        PuzzleFinished = true;
        Singleton<AchievementsManager>.Instance?.PrisonerAchievement();
    }

    public override void WrongSequence()
    {
        // Keeps the first or second expected symbol as a fresh start if it was pressed. With
        // expected A, B and pressed A then C, the input becomes just A; otherwise it is cleared.
        if (PressedSymbols.Contains(expectedSymbols[0]))
        {
            PressedSymbols.Clear();
            PressedSymbols.Add(expectedSymbols[0]);
        }
        else if (PressedSymbols.Contains(expectedSymbols[1]))
        {
            PressedSymbols.Clear();
            PressedSymbols.Add(expectedSymbols[1]);
        }
        else
        {
            PressedSymbols.Clear();
        }
    }

    public void DialogueFinished()
    {
        if (AKUtils.AlexMovementController())
        {
            startFree = true;
            Destroy(this);
        }
    }
}
