/*
 * Runs a short door cutscene once, when the player first enters the trigger. Alex walks to the
 * first target, and on arrival a coroutine shows the sun stone, then the moon stone. It then hides
 * both stones and the door sprite and walks Alex on to the second target.
 */
using Assets.Scripts.Manager;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CrownRoomDoor : MonoBehaviour
{
    [SerializeField] private Transform alexFirstTarget;
    [SerializeField] private Transform alexSecondTarget;
    [SerializeField] private GameObject sunStone;
    [SerializeField] private GameObject moonStone;

    [SerializeField] private float spawnDelay;

    private Collider2D detectionCollider;

    private SpriteRenderer spriteRenderer;

    void Start()
    {
        detectionCollider = GetComponent<Collider2D>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        sunStone.SetActive(false);
        moonStone.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (detectionCollider.enabled && collider.CompareTag("Player"))
        {
            // Disabling the detection collider keeps the sequence from starting a second time.
            detectionCollider.enabled = false;
            MoveAlexToTarget(alexFirstTarget);
        }
    }

    private void SpawnStones()
    {
        StartCoroutine(SpawnStonesCoroutine());
    }

    IEnumerator SpawnStonesCoroutine()
    {
        // Each step waits spawnDelay, so the whole reveal takes three times spawnDelay.
        yield return new WaitForSeconds(spawnDelay);
        sunStone.SetActive(true);
        yield return new WaitForSeconds(spawnDelay);
        moonStone.SetActive(true);
        yield return new WaitForSeconds(spawnDelay);
        sunStone.SetActive(false);
        moonStone.SetActive(false);
        // Hiding only the sprite leaves the object and its coroutine running until the final walk
        // starts.
        spriteRenderer.enabled = false;

        // Passing the second target gives the movement no callback, which ends the chain.
        MoveAlexToTarget(alexSecondTarget);
    }

    private void MoveAlexToTarget(Transform target)
    {
        // Only the first arrival shows the stones; the walk to the second target ends the sequence.
        AKUtils.AlexCinematicMovement().MoveToPosition(target.position, CinematicMovementType.Walk, target == alexFirstTarget ? SpawnStones : null, HorizontalDirection.Right, CinematicMovementType.Idle);
    }
}
