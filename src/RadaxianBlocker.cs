/*
 * Blocks a player who lacks the personal letter to the King of Nibama. Alex is moved by a
 * cinematic to a set mark facing right. On arrival, ShowDialogue starts the child Dialogue through
 * the scene's dialogue manager.
 */
using Assets.Scripts.Manager;
using UnityEngine;

public class RadaxianBlocker : MonoBehaviour {
    public Transform alexCinematicPosition;
    public Transform alexCaneCinematicPosition;

    private AbstractDialogueManager dialogueManager;
    private Dialogue dialogue;

    void Awake() {
        dialogueManager = FindObjectOfType<AbstractDialogueManager>();
        dialogue = GetComponentInChildren<Dialogue>();
    }

    void OnTriggerEnter2D(Collider2D collision) {
        if (collision.CompareTag("Player") &&
            !InventoryManager.Instance.HasItem(ItemType.PersonalLetterToKingOfNibama)) {
            // A walking Alex walks to its mark and ends idle, while any other player form goes to
            // alexCaneCinematicPosition with the None movement type.
            if (collision.TryGetComponent(out AlexMovementController _)) {
                AKUtils.AlexCinematicMovement()
                    .MoveToPosition(alexCinematicPosition.position, CinematicMovementType.Walk, ShowDialogue,
                        global::HorizontalDirection.Right, CinematicMovementType.Idle);
            } else {
                AKUtils.AlexCinematicMovement()
                    .MoveToPosition(alexCaneCinematicPosition.position, CinematicMovementType.None, ShowDialogue,
                        global::HorizontalDirection.Right, CinematicMovementType.None);
            }
        }
    }

    void ShowDialogue() {
        // This overload passes no callback and returns control afterwards.
        dialogueManager.StartConversation(dialogue);
    }
}
