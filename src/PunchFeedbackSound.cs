/*
 * Plays feedbackSound at the hitting collider's position when a punch touches this trigger, or a
 * punch wave unless ignorePunchWave is set.
 */
using UnityEngine;

public class PunchFeedbackSound : MonoBehaviour
{
    public AbstractSoundSwap feedbackSound;
    [SerializeField] private bool ignorePunchWave = false;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Alex Punch") || 
            (collision.CompareTag("Alex Punch Wave") && !ignorePunchWave))
        {
            AudioManager.Instance.PlaySoundInPosition(feedbackSound.Clip(), collision.transform.position);
        }
    }
}
