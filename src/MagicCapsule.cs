/*
 * Spawns the throwable capsule at Alex's position; ThrowableItem then launches it on Start.
 */
using UnityEngine;

public class MagicCapsule : UsableItem {
    [SerializeField] private GameObject throwableMagicCapsule;

    public override void Use() {
        Instantiate(throwableMagicCapsule, AKUtils.Alex().transform.position, Quaternion.identity);
    }
}
