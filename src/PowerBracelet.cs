/*
 * Turns on the PowerBracelet flag of Alex's punch controller.
 */
using UnityEngine;

public class PowerBracelet : UsableItem {
    public override void Use() {
       AKUtils.AlexPunchController().PowerBracelet = true;
    }
}
