/*
 * Base class for sub-menus opened from the options menu. Enabling one hides the select hint, plus
 * the controls and assist hints when mainMenu is set. CloseMenu reactivates the options menu,
 * deactivates this menu and restores those hints. Subclasses that override Awake or OnEnable must
 * call the base versions, or the player and labels are not set.
 */
using Assets.Scripts.UI;
using Rewired;
using UnityEngine;
using Assets.Scripts.Manager;


public abstract class ExtraMenu : MonoBehaviour
{
    [Header("References")]
    public OptionsMenu optionsMenu;
    public InfoLabels infoLabels;

    public bool mainMenu;

    [Header("Sound")]
    public SoundSwap goBackSwapSound;

    protected Player player;

    protected virtual void Awake()
    {
        player = ReInput.players.GetPlayer(0);
    }

    public void CloseMenu()
    {
        optionsMenu.gameObject.SetActive(true);
        gameObject.SetActive(false);

        if (infoLabels)
        {
            infoLabels.SetSelectLabelVisible(true);

            if (mainMenu)
                infoLabels.SetExtraMenusLabslesVisible(true);
        }
    }

    protected virtual void OnEnable()
    {
        if (infoLabels)
        {
            infoLabels.SetSelectLabelVisible(false);

            if (mainMenu)
                infoLabels.SetExtraMenusLabslesVisible(false);
        }
    }
}
