/*
 * Moves the camera's local position randomly around its starting point each frame, either for a
 * short burst started by Shake or continuously while constantShaking is set, and sets controller
 * vibration to match. A running burst takes priority over constant shaking. Pause notifications
 * from PauseManager and DisableShake both hold the camera at rest. Vibration is zeroed only once,
 * when shaking ends, which wasShaking tracks.
 */
using Assets.Scripts.Manager;
using UnityEngine;

public class CameraShake : Singleton<CameraShake>
{
    [SerializeField] private float constantShakeForce = 1f;
    [Range(0, 1)]
    [SerializeField] private float constantVibrationForce = .5f;
    [SerializeField] private float spotShakeForce = 2f;
    [Range(0, 1)]
    [SerializeField] private float spotVibrationForce = 1f;
    [SerializeField] private float spotShakeDuration = .5f;
    public bool constantShaking = false;
    /// <summary>
    /// Once DisableShake clears this, nothing in this class sets it back.
    /// </summary>
    private bool canShake = true; 
    /// <summary>
    /// Seconds left in the current burst, counted down by frame time.
    /// </summary>
    private float remainingShake = 0;
    private Vector3 initialPosition;
    private bool wasShaking = false;
    private bool paused;

    protected override void Awake()
    {
        base.Awake();
        // Captured before any shake has moved the transform, so Rest returns to the unshaken spot.
        initialPosition = transform.localPosition;
    }


    private void Start()
    {
        // Subscribed in Start and removed in OnDestroy, so the two stay paired.
        PauseManager.Instance.pauseDelegate += OnPause;
    }

    private void OnDestroy()
    {
        PauseManager.Instance.pauseDelegate -= OnPause;
    }

    private void Update()
    {
        if (paused || !canShake)
        {
            Rest();
            return;
        }

        if (remainingShake > 0)
        {
            RandomPosition(spotShakeForce);
            VibrationManager.Instance.Vibration = spotVibrationForce;
            // With a 0.5 s duration at 60 fps the burst lasts about 30 frames; the last step can
            // go below zero, which the else branch sets back to 0.
            remainingShake -= Time.deltaTime;
            wasShaking = true;
        }
        else
        {
            remainingShake = 0;
            if (constantShaking)
            {
                RandomPosition(constantShakeForce);
                VibrationManager.Instance.Vibration = constantVibrationForce;
                wasShaking = true;
            }
            else
            {
                Rest();
            }
        }
    }

    public void OnPause(bool paused)
    {
        this.paused = paused;    
    }

    /// <summary>
    /// A second call restarts the full duration rather than adding to what is left.
    /// </summary>
    public void Shake()
    {
        remainingShake = spotShakeDuration;
    }

    private void RandomPosition(float force)
    {
        // insideUnitCircle is a Vector2, so the offset lies in a disk of radius force in x and y
        // and the camera's z is untouched.
        Vector3 diff = Random.insideUnitCircle * force;
        transform.localPosition = initialPosition + diff;
    }

    private void Rest()
    {
        transform.localPosition = initialPosition;
        // Vibration is written only on the change from shaking to rest, not on every idle frame.
        if (wasShaking)
        {
            VibrationManager.Instance.Vibration = 0;
            wasShaking = false;
        }
    }

    public void DisableShake()
    {
        canShake = false;
    }
}
