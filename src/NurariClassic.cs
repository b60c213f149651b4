/*
 * On first Player contact, disables itself, walks Alex to alexTarget and then starts the IDialogue
 * on this object.
 */
using UnityEngine;

public class NurariClassic : MonoBehaviour
{
    [SerializeField] private Transform alexTarget;

    private void OnTriggerEnter2D(Collider2D collider)
    {
        // Trigger messages still reach disabled components, so the enabled check keeps this from
        // running twice.
        if (enabled && collider.CompareTag("Player"))
        {
            enabled = false;
            AKUtils.AlexCinematicMovement().MoveToPosition(alexTarget.position, CinematicMovementType.Walk, GetComponent<IDialogue>().StartDialogue, HorizontalDirection.Right);
        }
    }
}
