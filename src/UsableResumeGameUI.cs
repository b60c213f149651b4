/*
 * On submit, toggles the pause state through PauseManager.
 */
using Assets.Scripts.Manager;

public class UsableResumeGameUI : AbstractSubmitHandler
{
    public override void OnSubmit()
    {
        PauseManager.Instance.TogglePause();
    }
}
