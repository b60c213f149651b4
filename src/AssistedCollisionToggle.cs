/*
 * Turns assisted collision on only after its confirmation popup is accepted, and off directly when
 * unchecked; the stored option lives in OptionsManager.
 */
using Assets.Scripts.Manager;
using TMPro;
using UnityEngine;

public class AssistedCollisionToggle : PopupToggle
{
    public override bool ConditionForPopup()
    {
        return toggle.isOn;
    }

    /// <summary>
    /// Shows the saved on state silently when the menu opens; a stored off leaves the toggle
    /// untouched.
    /// </summary>
    private void OnEnable()
    {
        if (OptionsManager.AssistedCollision)
        {
            onOffText.text = "On";
            if (!toggle.isOn)
            {
                ignoreNextChange = true;
                toggle.isOn = true;
            }
        }
    }

    public override void PopupAccepted()
    {
        AudioManager.Instance.PlayUISound(checkSound);
        onOffText.text = "On";
        OptionsManager.AssistedCollision = true;
    }

    public override void ToggleUnchecked()
    {
        OptionsManager.AssistedCollision = false;
    }
}
