/*
 * Turns reverb on through AudioManager when the player enters this trigger, and off when the
 * player leaves it.
 */
using UnityEngine;

public class ReverbArea : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.CompareTag("Player"))
        {
            AudioManager.Instance.EnableReverb();
        }
    }

    private void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.CompareTag("Player"))
        {
            AudioManager.Instance.DisableReverb();
        }
    }
}
