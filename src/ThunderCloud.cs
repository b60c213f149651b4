/*
 * Once visible or activated, the cloud moves toward negative x at forwardInitialSpeed while
 * friction slows it. When the next step would reach zero, it strikes and pushes toward positive x
 * at backwardInitialSpeed, which friction slows until the next launch. Speed is the Rigidbody2D's
 * x velocity, and every write sets y velocity to zero.
 */
using UnityEngine;
using Assets.Scripts.Manager;

public class ThunderCloud : MonoBehaviour
{
    [Header("Movement")]
    [SerializeField]
    private float forwardInitialSpeed;

    [SerializeField]
    private float backwardInitialSpeed;

    [SerializeField]
    private float forwardFriction;

    [SerializeField]
    private float backwardFriction;

    [Header("Strike")]
    [SerializeField]
    private AbstractSoundSwap strikeSound;

    private Rigidbody2D rb;
    private AudioSource audioSource;

    private bool active;
    private bool forward;

    private ThunderStrike thunderStrike;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        audioSource = GetComponent<AudioSource>();
        thunderStrike = GetComponentInChildren<ThunderStrike>();
    }

    private void OnBecameVisible()
    {
        // The guard stops a repeat visibility event from restarting the cycle mid-swing.
        if (!active)
        {
            Activate();
        }
    }

    private void FixedUpdate()
    {
        if (active)
        {
            if (forward)
            {
                ForwardMovement();
            }
            else
            {
                BackwardMovement();
            }
        }
    }

    public void Activate()
    {
        active = true;
        forward = true;
        Speed = -forwardInitialSpeed;
    }

    private float Speed
    {
        get
        {
            return rb.velocity.x;
        }
        set
        {
            rb.velocity = new Vector2(value, 0);
        }
    }

    private void ForwardMovement()
    {
        // The check comes before friction is applied, so speed never crosses zero: speed −0.1,
        // friction 10 and a 0.02 s step give 0.1, so the cloud strikes instead.
        if (Speed + forwardFriction * Time.fixedDeltaTime >= 0)
        {
            Speed = backwardInitialSpeed;
            forward = false;
            Strike();
        }
        else
        {
            Speed += forwardFriction * Time.fixedDeltaTime;
        }
    }

    private void BackwardMovement()
    {
        // This mirrors the forward case: once friction would stop the cloud, it relaunches toward
        // negative x.
        if (Speed - backwardFriction * Time.fixedDeltaTime <= 0)
        {
            Speed = 0;
            forward = true;
            Speed = -forwardInitialSpeed;
        }
        else
        {
            Speed -= backwardFriction * Time.fixedDeltaTime;
        }
    }

    private void Strike()
    {
        thunderStrike.Strike();
        AKUtils.PlaySoundIfNotNull(audioSource, strikeSound);
    }
}
