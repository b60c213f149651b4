/*
 * The first time the player enters this trigger without cane-of-flight movement, it walks the
 * player to alexTarget and then starts the dialogue.
 */
using UnityEngine;

namespace Assets.Scripts.NPC
{
    public class NurariCinematic : MonoBehaviour
    {
        [SerializeField] private Transform alexTarget;
        [SerializeField] private Dialogue dialogue;

        private void OnTriggerEnter2D(Collider2D collider)
        {
            // The enabled check matters because Unity still sends trigger messages to disabled
            // components. Disabling below makes this fire once.
            if (collider.CompareTag("Player") && enabled && !collider.TryGetComponent(out AlexCaneOfFlightMovement _))
            {
                AKUtils.AlexCinematicMovement().MoveToPosition(alexTarget.position, CinematicMovementType.Walk, dialogue.StartDialogue, HorizontalDirection.Right, CinematicMovementType.Idle);
                enabled = false;
            }
        }
    }
}
