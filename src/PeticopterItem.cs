/*
 * Replaces Alex with the peticopter form spawned at Alex's position.
 */
using UnityEngine;

public class PeticopterItem : UsableItem {
    [SerializeField] private GameObject alexPeticopterPrefab;

    public override void Use() {
        Destroy(AKUtils.Alex());
        Instantiate(alexPeticopterPrefab, AKUtils.Alex().transform.position, Quaternion.identity);
    }
}
