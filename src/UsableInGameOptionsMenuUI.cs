/*
 * Opens the options menu on submit and disables the UINavigationController so its input stops;
 * CloseOptionsMenu reverses that and hides the optional controls and assist submenus.
 */
using UnityEngine;

public class UsableInGameOptionsMenuUI : AbstractSubmitHandler
{
    [SerializeField]
    private GameObject optionsMenu;
    [SerializeField]
    private GameObject controlsMenu;
    [SerializeField]
    private GameObject assistMenu;

    private UINavigationController navigationController;

    private void Awake()
    {
        navigationController = FindObjectOfType<UINavigationController>();
    }

    /// <summary>
    /// Disabling this item, such as when its menu hides, always closes the options so navigation is
    /// re-enabled.
    /// </summary>
    private void OnDisable()
    {
        CloseOptionsMenu();
    }

    public override void OnSubmit()
    {
        optionsMenu.SetActive(true);
        navigationController.enabled = false;
    }

    public void CloseOptionsMenu()
    {
        optionsMenu.SetActive(false);
        navigationController.enabled = true;
        if (controlsMenu != null)
        {
            controlsMenu.SetActive(false);
        }
        if (assistMenu != null)
        {
            assistMenu.SetActive(false);
            // Clears the alternative selection a PopupToggle may have stored on the assist menu's
            // FirstElementSelector.
            assistMenu.GetComponent<FirstElementSelector>()?.SetAlternativeElementToSelect(null);
        }
    }
}
