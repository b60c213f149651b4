/// <summary>
/// Prompt before a new game: cancel hides it and tells the main menu it was canceled, OK hides it
/// and starts the game; each then plays its own UI sound.
/// </summary>
public class NewGamePopup : PopUp
{
    [UnityEngine.SerializeField] private MainMenu mainMenu;
    [UnityEngine.SerializeField] private SoundSwap okPressedSound;
    [UnityEngine.SerializeField] private SoundSwap cancelPressedSound;

    public override void CancelPressed()
    {
        gameObject.SetActive(false);
        mainMenu.NewGamePopupCanceled();
        AudioManager.Instance.PlayUISound(cancelPressedSound);
    }

    protected override void OKPressed()
    {
        gameObject.SetActive(false);
        mainMenu.StartNewGame();
        AudioManager.Instance.PlayUISound(okPressedSound);
    }
}
