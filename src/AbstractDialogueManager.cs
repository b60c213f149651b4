/*
 * Base class for the scene's dialogue manager. Three convenience overloads of StartConversation
 * fill in defaults and forward to the abstract four-argument version that subclasses implement.
 * BoundsOffset is the other member that subclasses must supply.
 */
using System;
using UnityEngine;

public abstract class AbstractDialogueManager : MonoBehaviour {
    public abstract Vector2 BoundsOffset(SpriteRenderer attentionMark);
    /// <summary>
    /// The defaults are no callback, control handed back to Alex afterwards, and the Idle movement
    /// type.
    /// </summary>
    public void StartConversation(IDialogue dialogue) {
        StartConversation(dialogue, null, true, CinematicMovementType.Idle);
    }
    
    public void StartConversation(IDialogue dialogue, CinematicMovementType cinematicMovementType) {
        StartConversation(dialogue, null, true, cinematicMovementType);
    }

    public void StartConversation(IDialogue dialogue, Action callback, bool alexControlAfterConversation = true) {
        StartConversation(dialogue, callback, alexControlAfterConversation, CinematicMovementType.Idle);
    }
    
    public abstract void StartConversation(IDialogue dialogue, Action callback, bool alexControlAfterConversation, CinematicMovementType cinematicMovementType);
}
