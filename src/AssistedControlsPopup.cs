/*
 * Confirms assisted controls; an in-game pause press while it is open cancels it.
 */
using UnityEngine;

public class AssistedControlsPopup : TogglePopup
{
    protected override bool PauseConditionsMet()
    {
        return gameObject.activeInHierarchy && player.GetButtonDown("UI Pause") && !mainMenu;
    }
}
