/*
 * One-way switch for infinite lives: once accepted through its popup the option stays on, and the
 * toggle is locked and faded so it cannot be turned back off. Unchecking does nothing, and the
 * popup appears only while the option is still off.
 */
using Assets.Scripts.Manager;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class InfiniteLivesToggle : PopupToggle
{
    public bool mainMenu;

    [Header("Transparentables")]
    [Range(0, 1)] public float transparency = 0.5f;
    public TextMeshProUGUI infiniteLivesText;
    public Image toggleBackground;
    public Image toggleCheckMark;

    private void OnEnable()
    {
        if (OptionsManager.InfiniteLives)
        {
            toggle.interactable = false;
            SetTransparent();
            onOffText.text = "On";
            if (!toggle.isOn)
            {
                ignoreNextChange = true;
                toggle.isOn = true;
            }
        }
    }

    /// <summary>
    /// Sets only the alpha of the four graphics to transparency, keeping their colors; with the
    /// default 0.5 they show at half opacity.
    /// </summary>
    private void SetTransparent()
    {
        Color color = onOffText.color;
        color.a = transparency;
        onOffText.color = color;

        color = infiniteLivesText.color;
        color.a = transparency;
        infiniteLivesText.color = color;

        color = toggleBackground.color;
        color.a = transparency;
        toggleBackground.color = color;

        color = toggleCheckMark.color;
        color.a = transparency;
        toggleCheckMark.color = color;
    }

    public override void PopupAccepted()
    {
        AudioManager.Instance.PlayUISound(checkSound);
        SetTransparent();
        OptionsManager.InfiniteLives = true;
        onOffText.text = "On";
        toggle.interactable = false;
        // The lives counter is hidden on the HUD only when this toggle is not in the main menu.
        if (!mainMenu)
        {
            HudController.Instance.HideLives();
        }
    }

    public override bool ConditionForPopup()
    {
        return !OptionsManager.InfiniteLives;
    }

    public override void ToggleUnchecked()
    {
    }
}
