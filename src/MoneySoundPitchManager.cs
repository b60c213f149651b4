/*
 * Returns a pitch that rises with each call made in quick succession and drops back to 1 after a
 * pause.
 */
using UnityEngine;

public class MoneySoundPitchManager : MonoBehaviour
{
    [SerializeField] private float maxPitch = 0;
    [SerializeField] private float pitchIncrement = 0;
    [SerializeField] private float resetPitchTime = 0;
    private float lastTime;
    private float currentPitch;

    public float GetPitch()
    {
        // With an increment of 0.1 and a max of 1.5, calls closer together than resetPitchTime
        // give 1, 1.1, 1.2 and so on up to 1.5; a longer gap returns 1.
        if (Time.time - lastTime > resetPitchTime)
        {
            currentPitch = 1;
        }
        else
        {
            currentPitch += pitchIncrement;
            if (currentPitch > maxPitch)
                currentPitch = maxPitch;
        }

        lastTime = Time.time;

        return currentPitch;
    }
}
