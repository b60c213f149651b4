/*
 * Plays the up or down trigger on this Animator when player 0 presses UI Up or UI Down, but only
 * while the game is neither paused nor in the back menu and UIActive holds; up wins if both are
 * pressed.
 */
using Assets.Scripts.Manager;
using Rewired;
using UnityEngine;

public class VerticalArrowsUI : MonoBehaviour
{
    private Player player;
    private Animator animator;

    void Start()
    {
        player = ReInput.players.GetPlayer(0);
        animator = GetComponent<Animator>();
    }

    private void Update()
    {
        if (!PauseManager.Instance.Paused && !PauseManager.Instance.BackMenuOpen && KeyboardRemappingManager.UIActive)
        {
            if (player.GetButtonDown("UI Up"))
            {
                animator.SetTrigger("up");
            }
            else if (player.GetButtonDown("UI Down"))
            {
                animator.SetTrigger("down");
            }
        }
    }
}
