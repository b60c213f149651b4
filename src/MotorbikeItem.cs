/*
 * Replaces the player-tagged object with a motorbike spawned at its position.
 */
using UnityEngine;

public class MotorbikeItem : UsableItem {
    [SerializeField] private GameObject motorbikePrefab;

    public override void Use() {
        GameObject alex = GameObject.FindGameObjectWithTag("Player");
        Instantiate(motorbikePrefab, alex.transform.position, new Quaternion());
        Destroy(alex);
    }
}
