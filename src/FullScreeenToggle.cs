/*
 * Fullscreen checkbox: user changes apply through ResolutionController, and Toggle syncs it
 * silently.
 */
using Assets.Scripts.Manager;

public class FullScreeenToggle : UIToggle
{
    public bool IsChecked { get; private set; }

    protected override void ToggleValueChanged(bool toggleValue)
    {
        base.ToggleValueChanged(toggleValue);
        IsChecked = toggleValue;
        ResolutionController.Instance.ChangeFullscreen(toggleValue);
    }

    /// <summary>
    /// Flags ignoreNextChange only on a real change, the only case where the listener runs and
    /// clears it.
    /// </summary>
    public void Toggle(bool on)
    {
        ReferenceToggle();
        IsChecked = on;
        ignoreNextChange = on == toggle.isOn ? false : true;
        toggle.isOn = on;
    }
}
