/*
 * Gives invincibility for invincibilityTime, but only to a form that has a movement controller.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class TeleportPowderItem : UsableItem {
    [SerializeField] [FormerlySerializedAs("invinbilityTime")] private float invincibilityTime;

    public override void Use() {
        if (AKUtils.AlexMovementController()) {
            AKUtils.AlexInvincibilityController().StartTemporalInvincibility(invincibilityTime);
        }
    }
}
