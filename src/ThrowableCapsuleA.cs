/*
 * A thrown capsule that, once triggered, releases miniAlexCount Mini Alexes at its position, one
 * every miniAlexSpawnDelay. For example, a count of 3 with a delay of 0.5 spawns them at 0.5, 1
 * and 1.5 seconds.
 */
using System.Collections;
using UnityEngine;

public class ThrowableCapsuleA : ThrowableItem {
    [SerializeField] GameObject miniAlexPrefab;
    [SerializeField] int miniAlexCount;
    [SerializeField] float miniAlexSpawnDelay;

    protected override void UseThrowable() {
        StartCoroutine(SpawnCoroutine());
    }

    /// <summary>
    /// This coroutine runs on the capsule, so it stops if the capsule is destroyed.
    /// </summary>
    IEnumerator SpawnCoroutine() {
        var delay = new WaitForSeconds(miniAlexSpawnDelay);
        for (var i = 0; i < miniAlexCount; i++) {
            yield return delay;
            Instantiate(miniAlexPrefab, transform.position, Quaternion.identity);
        }
    }
}
