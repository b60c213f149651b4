/*
 * When the inspector flag turns it on, the Debug Money button of Rewired player 0 toggles a static
 * Invisible flag. That flag hides the HUD and every renderer under Alex, and it sets the game
 * controller's invincibility to match.
 */
using UnityEngine;
using Assets.Scripts.Manager;
using Rewired;

public class InvisibilityMode : MonoBehaviour
{
    public bool enableInvisibilityMode;
    public GameObject HUD;

    private Rewired.Player player;

    public static bool InvisibilityModeEnabled { get; private set; }
    public static bool Invisible { get; private set; }

    void Start()
    {
        Invisible = false;

        player = ReInput.players.GetPlayer(0);

        InvisibilityModeEnabled = enableInvisibilityMode;
    }

    void Update()
    {
        if (InvisibilityModeEnabled && player.GetButtonDown("Debug Money"))
            ToggleInvisibility();
    }

    private void ToggleInvisibility()
    {
        Invisible = !Invisible;
        HUD?.SetActive(!Invisible);
        // When a swim controller exists, its parent object is hidden instead of the object
        // returned by AKUtils.Alex().
        foreach (Renderer renderer in (AKUtils.AlexSwimController() ? AKUtils.AlexSwimController().transform.parent.gameObject : AKUtils.Alex()).GetComponentsInChildren<Renderer>())
            renderer.enabled = !Invisible;
        // Ends any running respawn invincibility before invincibility is set to the new Invisible
        // value.
        GameController.Instance.StopRespawnInvincibilityCoroutine();
        GameController.Instance.SetInvincible(Invisible);
    }
}
