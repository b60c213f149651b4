/*
 * Confirms infinite lives; an in-game pause press cancels it, but only while
 * KeyboardRemappingManager.UIActive holds.
 */
using Assets.Scripts.Manager;
using UnityEngine;

public class InfiniteLivesPopup : TogglePopup
{
    protected override bool PauseConditionsMet()
    {
        return gameObject.activeInHierarchy && player.GetButtonDown("UI Pause") && !mainMenu && KeyboardRemappingManager.UIActive;
    }
}
