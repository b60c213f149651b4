/*
 * When the player enters this trigger, the sound-effect low-pass filter that WaterMode switches on
 * is turned off.
 */
using UnityEngine;

public class LowPassFilterReseter : MonoBehaviour {
    void OnTriggerEnter2D(Collider2D collision) {
        if (collision.CompareTag("Player")) {
            AudioManager.Instance.DisableSfxLowpass();
        }
    }
}
