/*
 * Forwards trigger entries on a child collider to the parent LadderTop so it recomputes its solid
 * or ladder state.
 */
using UnityEngine;

public class LadderTopDetector : MonoBehaviour {
    private LadderTop ladderTop;

    void Awake() {
        ladderTop = GetComponentInParent<LadderTop>();
    }

    void OnTriggerEnter2D(Collider2D collider) {
        ladderTop.HandleCollision(collider);
    }
}
