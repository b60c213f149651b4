/*
 * Plays the logo animation and, on the first pause-button press, speeds it up once by
 * fastLogosSpeedMultiplier through the Animator's "speedMultiplier" parameter. LoadNextScene then
 * loads the demo menu or the main menu, depending on whether demo mode is on.
 */
using Assets.Scripts.Manager;
using Rewired;
using UnityEngine;

public class Logos : MonoBehaviour
{
    [Range(1f, 5f)]
    public float fastLogosSpeedMultiplier = 2;

    private Animator animator;
    private Player player;
    private bool accelerated = false;

    void Awake()
    {
        animator = GetComponent<Animator>();
        player = ReInput.players.GetPlayer(0);
    }

    void Update()
    {
        // The accelerated flag means later presses change nothing.
        if (!accelerated && player.GetButtonDown("UI Pause"))
        {
            accelerated = true;
            animator.SetFloat("speedMultiplier", fastLogosSpeedMultiplier);
        }
    }

    public void LoadNextScene()
    {
        if(DemoMode.DemoModeEnabled)
            Singleton<SceneLoader>.Instance.LoadLevel("demo_menu");
        else
            Singleton<SceneLoader>.Instance.LoadLevel("main_menu");
    }
}
