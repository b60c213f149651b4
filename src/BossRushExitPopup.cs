/*
 * Cancel toggles the back menu; OK also loads the main menu scene and sets the global listener
 * volume to zero, muting all audio.
 */
using Assets.Scripts.Manager;

public class BossRushExitPopup : PopUp
{
    public override void CancelPressed()
    {
        PauseManager.Instance.ToggleClassicBackMenu();
    }

    protected override void OKPressed()
    {
        PauseManager.Instance.ToggleClassicBackMenu();
        SceneLoader.Instance.LoadLevel("main_menu");
        UnityEngine.AudioListener.volume = 0;
    }
}
