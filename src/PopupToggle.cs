/*
 * Toggle that asks for confirmation before turning on: checking it opens a TogglePopup, hides the
 * assist menu and makes this toggle the menu's next selection, and the popup then calls
 * PopupAccepted or PopupCanceled. Start links the popup back to this toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class PopupToggle : UIToggle
{
    public TogglePopup confirmationPopup;
    public GameObject assistModeMenu;

    private void Start()
    {
        confirmationPopup.SetToggle(this);
    }
    public void PopupCanceled()
    {
        // The programmatic uncheck must stay silent here; the uncheck sound is played explicitly
        // below.
        ignoreNextChange = true;
        toggle.isOn = false;
        onOffText.text = "Off";
        AudioManager.Instance.PlayUISound(uncheckSound);
    }

    protected override void ToggleValueChanged(bool toggleValue)
    {
        if (ignoreNextChange)
        {
            ignoreNextChange = false;

            return;
        }
        if (toggleValue)
        {
            // When no popup is needed the check is left as is, with no text, sound or option
            // change.
            if (ConditionForPopup())
            {
                confirmationPopup.gameObject.SetActive(true);
                assistModeMenu.SetActive(false);
                assistModeMenu.GetComponent<FirstElementSelector>()?.SetAlternativeElementToSelect(gameObject);
                return;
            }
        }
        else
        {
            AudioManager.Instance.PlayUISound(uncheckSound);
            ToggleUnchecked();
        }
    }

    public abstract void PopupAccepted();
    public abstract bool ConditionForPopup();
    public abstract void ToggleUnchecked();
}
