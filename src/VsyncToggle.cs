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
        // Assigns only on a real difference, silenced by ignoreNextChange, since an equal value
        // fires no event and the flag would stay set.
        if (toggle.isOn != OptionsManager.Vsync)
        {
            ignoreNextChange = true;
            toggle.isOn = OptionsManager.Vsync;
        }
    }

    protected override void ToggleValueChanged(bool toggleValue)
    {
        base.ToggleValueChanged(toggleValue);
        OptionsManager.Vsync = toggleValue;
    }
}
