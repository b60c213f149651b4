/*
 * Base checkbox: listens to a Unity Toggle on the same object, writes On/Off to onOffText and
 * plays the check or uncheck sound for each change.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public abstract class UIToggle : MonoBehaviour
{
    public TextMeshProUGUI onOffText;
    public SoundSwap checkSound;
    public SoundSwap uncheckSound;
    protected Toggle toggle;
    /// <summary>
    /// One-shot flag set before a programmatic change; the next ToggleValueChanged clears it and
    /// skips the sound.
    /// </summary>
    protected bool ignoreNextChange;

    protected void Awake()
    {
        ReferenceToggle();
    }

    protected virtual void ToggleValueChanged(bool toggleValue)
    {
        onOffText.text = toggleValue ? "On" : "Off";
        if (ignoreNextChange)
        {
            ignoreNextChange = false;
        }
        else
        {
            AudioManager.Instance.PlayUISound(toggleValue ? checkSound : uncheckSound);
        }
    }

    protected void ReferenceToggle()
    {
        // The guard lets subclasses call this before Awake without adding the listener twice.
        if (!toggle)
        {
            toggle = GetComponent<Toggle>();
            toggle.onValueChanged.AddListener(ToggleValueChanged);
        }

    }
}
