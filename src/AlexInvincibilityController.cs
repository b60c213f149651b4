/*
 * Grants timed invincibility through the game controller singleton while the sprite flashes.
 * FinishingTime is static, so a newly started instance picks up whatever remains of an earlier
 * window. Starting a new window cancels the running coroutine and also the game controller's
 * respawn invincibility.
 */
using System.Collections;
using UnityEngine;

public class AlexInvincibilityController : MonoBehaviour
{
    public static float FinishingTime { get; set; } = 0;

    AlexFlashingColor flashingColor;
    private Coroutine temporalInvincibilityCoroutine;

    void Awake()
    {
        flashingColor = GetComponent<AlexFlashingColor>();
    }

    private void Start()
    {
        if (Time.time < FinishingTime)
        {
            // Example: FinishingTime 12 at Time.time 10 restarts invincibility for the remaining 2
            // seconds.
            StartTemporalInvincibility(FinishingTime - Time.time);
        }
    }

    private void OnDestroy()
    {
        // Destroying the character clears the invincible flag even with time left. The static
        // FinishingTime still holds that time for the next instance.
        Assets.Scripts.Manager.Singleton<GameController>.Instance.SetInvincible(false);
    }

    public void StartTemporalInvincibility(float time)
    {
        FinishingTime = Time.time + time;
        if (temporalInvincibilityCoroutine != null)
        {
            StopCoroutine(temporalInvincibilityCoroutine);
        }
        Assets.Scripts.Manager.Singleton<GameController>.Instance.StopRespawnInvincibilityCoroutine();
        temporalInvincibilityCoroutine = StartCoroutine(TemporalInvincibility(time));
    }

    IEnumerator TemporalInvincibility(float time)
    {
        yield return null;
        flashingColor.StartFlash(time);
        Assets.Scripts.Manager.Singleton<GameController>.Instance.SetInvincible(true);
        yield return new WaitForSeconds(time);
        Assets.Scripts.Manager.Singleton<GameController>.Instance.SetInvincible(false);
        // Cleared when the window ends normally, so the next start has no stale handle to stop.
        temporalInvincibilityCoroutine = null;
    }
}
