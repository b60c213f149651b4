using UnityEngine;

/// <summary>
/// Confirmation popup for a PopupToggle set through SetToggle; accept or cancel restores the assist
/// menu and reports back, while a pause press cancels without restoring the menu.
/// </summary>
public abstract class TogglePopup : PopUp
{
    public GameObject assistModeMenu;
    public SoundSwap popupSound;
    public bool mainMenu;
    protected PopupToggle toggle;

    protected override void Update()
    {
        base.Update();
        // activeInHierarchy in PauseConditionsMet stops this from firing after base.Update has
        // already closed the popup this frame.
        if (PauseConditionsMet())
        {
            gameObject.SetActive(false);
            toggle.PopupCanceled();
        }
    }

    private void OnEnable()
    {
        AudioManager.Instance.PlayUISound(popupSound);
    }

    protected abstract bool PauseConditionsMet();
    
    public override void CancelPressed()
    {
        assistModeMenu.SetActive(true);
        gameObject.SetActive(false);
        // Suppresses the toggle's next select sound, so only the uncheck sound plays.
        toggle.GetComponent<OnSelectMakeSound>()?.IgnoreNext();
        toggle.PopupCanceled();
    }

    protected override void OKPressed()
    {
        assistModeMenu.SetActive(true);
        gameObject.SetActive(false);
        toggle.PopupAccepted();
    }

    public void SetToggle(PopupToggle toggle)
    {
        this.toggle = toggle;
    }
}
