/*
 * Shows the saved vibration setting when enabled, without a sound, and saves every later change to
 * OptionsManager.Vibration.
 */
using Assets.Scripts.Manager;

public class VibrationToggle : UIToggle
{
    private void OnEnable()
    {
        if (toggle.isOn != OptionsManager.Vibration)
        {
            ignoreNextChange = true;
            toggle.isOn = OptionsManager.Vibration;
        }
    }

    protected override void ToggleValueChanged(bool toggleValue)
    {
        base.ToggleValueChanged(toggleValue);
        OptionsManager.Vibration = toggleValue;
    }
}
