using UnityEngine;

public class AssistMenu : ExtraMenu
{
    private void Update()
    {
        if (player.GetButtonDown("UI Cancel"))
        {
            AudioManager.Instance.PlayUISound(goBackSwapSound);
            CloseMenu();

            GetComponent<FirstElementSelector>()?.SetAlternativeElementToSelect(null);
        }
    }
}
