/*
 * Cancel returns to the classic inventory menu and hides this prompt; OK toggles the back menu,
 * loads the main menu scene and mutes audio through the global listener.
 */
using Assets.Scripts.Manager;

public class ClassicExitPopup : PopUp
{
    public InventoryMenuClassic inventoryMenuClassic;

    public override void CancelPressed()
    {
        inventoryMenuClassic.Enable();
        gameObject.SetActive(false);
    }

    protected override void OKPressed()
    {
        PauseManager.Instance.ToggleClassicBackMenu();
        SceneLoader.Instance.LoadLevel("main_menu");
        UnityEngine.AudioListener.volume = 0;
    }
}
