/*
 * Swaps Alex for the cane-of-flight form at the same spot. The new form's WaterMode is set from
 * the swim-controller lookup, which is read before Alex is destroyed.
 */
using UnityEngine;

public class CaneOfFlightItem : UsableItem {
    [SerializeField] GameObject alexCaneOfFlightPrefab;

    public override void Use() {
        var alexPosition = AKUtils.Alex().transform.position;
        var isSwimming = AKUtils.AlexSwimController();
        Destroy(AKUtils.Alex());
        Instantiate(alexCaneOfFlightPrefab, alexPosition, Quaternion.identity).GetComponent<AlexCaneOfFlightMovement>()
            .WaterMode = isSwimming;
    }
}
