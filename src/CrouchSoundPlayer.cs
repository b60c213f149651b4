/*
 * Passes a crouch sound request to the AlexSoundController found among its parents at Awake. If no
 * controller was found, it does nothing.
 */
using UnityEngine;

public class CrouchSoundPlayer : MonoBehaviour
{
    private AlexSoundController soundController;

    private void Awake()
    {
        soundController = GetComponentInParent<AlexSoundController>();
    }

    public void PlayCrouchSound()
    {
        soundController?.PlayCrouch();
    }
}
