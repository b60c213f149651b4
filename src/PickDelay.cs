/*
 * Makes a pickup unreachable for a given time by disabling its collider and then enabling it
 * again.
 */
using System.Collections;
using Assets.Scripts.Manager;
using UnityEngine;

public class PickDelay : MonoBehaviour {
    private Collider2D pickCollider;

    void Awake() {
        pickCollider = GetComponent<Collider2D>();
    }

    public void Delay(float seconds) {
        StartCoroutine(DelayCoroutine(seconds));
    }

    /// <summary>
    /// Overlapping calls are not merged: each one re-enables the collider when its own wait ends.
    /// </summary>
    private IEnumerator DelayCoroutine(float seconds) {
        pickCollider.enabled = false;
        yield return new WaitForSeconds(seconds);
        pickCollider.enabled = true;
    }
}
