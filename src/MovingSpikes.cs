/*
 * Spikes that move along local y between their starting height and minHeight, speed units per
 * second. Non-passive spikes start themselves once visible, optionally after the dungeon camera
 * stops, then halt at minHeight with a hit sound and disable the component. Passive spikes move
 * only when Activate is called externally. They reverse at minHeight, return to the start height
 * and reset so they can be activated again. The falling loop sound plays only while moving.
 */
using Assets.Scripts.Manager;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.SceneManagement;

public class MovingSpikes : MonoBehaviour
{
    [Header("Movement")]
    [SerializeField]
    private float speed;
    [SerializeField]
    private float minHeight;
    [SerializeField]
    private bool waitForCamera;
    [SerializeField] 
    private bool pasive;
    [SerializeField]
    private float activationDelay;

    [Header("Sound")]
    [SerializeField]
    private AbstractSoundSwap hitSfx;

    private bool forward = true;
    private bool active;
    private bool visible;

    private DungeonCameraController dungeonCamera;

    private float initialHeight;

    private RandomLoopedSound fallingLoopedSound;

    private AudioSource audioSource;
    public bool Ready { get; private set; }

    private void Awake()
    {
        dungeonCamera = FindObjectOfType<DungeonCameraController>();
        audioSource = GetComponent<AudioSource>();
        fallingLoopedSound = GetComponent<RandomLoopedSound>();
        // Remembered as the return point for passive spikes.
        initialHeight = transform.localPosition.y;
        FallingSound(false);
    }

    private void OnBecameVisible()
    {
        visible = true;
    }

    void Update()
    {
        // Ready blocks repeated activation while a run is pending or in progress.
        if (!pasive && !Ready && visible)
        {
            if (!waitForCamera || (waitForCamera && !dungeonCamera.Moving()))
            {
                Activate();
            }
        }

        if (active)
        {
            Move();
        }
    }

    public void Activate()
    {
        Ready = true;
        // With no delay, motion and sound start this frame; otherwise a coroutine starts them
        // later.
        if (activationDelay <= 0)
        {
            active = true;
            FallingSound(true);
        }
        else
        {
            StartCoroutine(ActivationCoroutine());
        }
    }

    IEnumerator ActivationCoroutine()
    {
        yield return new WaitForSeconds(activationDelay);
        active = true;
        FallingSound(true);
    }

    private void Move()
    {        
        if (forward)
        {
            // Steps while the next position stays above minHeight. Starting at 1 with speed -2 and
            // minHeight 0, this takes about half a second.
            if ((transform.localPosition.y + speed * Time.deltaTime) > minHeight)
            {
                transform.Translate(0, speed * Time.deltaTime, 0);
            }
            else
            {
                // Snaps exactly onto minHeight instead of overshooting.
                transform.localPosition = new Vector3(transform.localPosition.x, minHeight, transform.localPosition.z);
                if (pasive)
                {
                    forward = false;
                }
                else
                {
                    AKUtils.PlaySoundIfNotNull(audioSource, hitSfx);
                    FallingSound(false);
                    // Disabling stops Update, so non-passive spikes move only once.
                    enabled = false;
                }
            }
        } 
        else
        {
            // The return step uses the opposite sign until the next step would reach the start
            // height.
            if ((transform.localPosition.y - speed * Time.deltaTime) < initialHeight)
            {
                transform.Translate(0, -speed * Time.deltaTime, 0);
            } else
            {
                transform.localPosition = new Vector3(transform.localPosition.x, initialHeight, transform.localPosition.z);
                AKUtils.PlaySoundIfNotNull(audioSource, hitSfx);
                FallingSound(false);
                active = false;
                // Clearing active and Ready and restoring forward lets a passive spike run again
                // on the next Activate.
                Ready = false;
                forward = true;
            }
        }
    }

    private void FallingSound(bool active)
    {
        if (fallingLoopedSound)
        {
            fallingLoopedSound.enabled = active;
        }
    }

    public void GoBack()
    {
        // Only moves anything while the spikes are active.
        forward = false;
    }
}
