using Assets.Scripts.Manager;
using UnityEngine;
using UnityEngine.UI;

public class VsyncToggle : UIToggle
{
    public bool IsChecked 
    { 
        get
        {
            return toggle.isOn;
        }
    }

    private void OnEnable()
    {
        // Without ignoreNextChange, a change made here plays a sound and writes the same value
        // back.
        toggle.isOn = OptionsManager.Vsync;
    }

    protected override void ToggleValueChanged(bool toggleValue)
    {
        base.ToggleValueChanged(toggleValue);
        OptionsManager.Vsync = toggleValue;
    }
}
