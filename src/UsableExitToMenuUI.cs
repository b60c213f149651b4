/*
 * On submit, toggles the pause state and loads the main menu.
 */
using Assets.Scripts.Manager;

public class UsableExitToMenuUI : AbstractSubmitHandler
{
    public override void OnSubmit()
    {
        PauseManager.Instance.TogglePause();
        SceneLoader.Instance.LoadMainMenu();
    }
}
