/*
 * Pulses this object between pressedScale and normal size for about showingTime seconds, then
 * hides it.
 */
using System.Collections;
using UnityEngine;

public class PeticopterInstructions : MonoBehaviour
{
    [Range(0,10)]
    public float showingTime;
    [Range(0, 2)]
    public float pressedScale;
    [Range(0, 5)]
    public float animationFrequency;

    IEnumerator Start()
    {
        float startTime = Time.time;
        // Time is checked only before each pulse: with showingTime 1.2 and animationFrequency 2,
        // pulses start at 0, 0.5 and 1.0 s, so it hides at 1.5 s.
        while( Time.time < startTime + showingTime)
        {
            transform.localScale = new Vector3(pressedScale, pressedScale);
            yield return new WaitForSeconds(0.5f / animationFrequency);
            transform.localScale = Vector3.one;
            yield return new WaitForSeconds(0.5f / animationFrequency);
        }
        gameObject.SetActive(false);
    }
}
