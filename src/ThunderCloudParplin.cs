/*
 * Placed by external code through MoveToTarget, the cloud appears entryDistance behind the target,
 * slides toward it at a speed chosen randomly in Awake, and parks there. ReadyToStrike reports a
 * parked cloud that has not yet struck. Strike fires the child ThunderStrike and waits
 * strikeDelay. The cloud then carries on in the same direction and destroys itself once it is
 * entryDistance past the target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Manager;

public class ThunderCloudParplin : MonoBehaviour
{
    [Header("Movement")]
    [SerializeField]
    private float minSpeed;

    [SerializeField]
    private float maxSpeed;

    [SerializeField]
    private float entryDistance;

    [Header("Strike")]
    [SerializeField]
    private float strikeDelay;

    [SerializeField]
    private AbstractSoundSwap strikeSound;

    private Rigidbody2D rb;
    private AudioSource audioSource;

    private ThunderStrike thunderStrike;

    private Vector2? target;
    private int direction;
    private bool exiting;
    private float speed;
    private bool alreadyStriked;

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        audioSource = GetComponent<AudioSource>();
        thunderStrike = GetComponentInChildren<ThunderStrike>();
        // Chosen once, so entry and exit use the same speed.
        speed = Random.Range(minSpeed, maxSpeed);
    }

    private void FixedUpdate()
    {
        if (target != null)
        {
            // Passing the target in the travel direction either parks the cloud or, when it is
            // exiting, starts the check for leaving.
            if (direction > 0 && rb.position.x > target.Value.x ||
                direction < 0 && rb.position.x < target.Value.x)
            {
                if (exiting)
                {
                    // Destroyed once beyond the target by entryDistance: with target x 10 and
                    // entryDistance 3, moving right means x above 13.
                    if (direction > 0 && rb.position.x > target.Value.x + entryDistance ||
                        direction < 0 && rb.position.x < target.Value.x - entryDistance)
                    {
                        Destroy(gameObject);
                    }
                }
                else
                {
                    SetCurrentSpeed(0);
                    // Snapping to the target removes the overshoot of the last physics step.
                    rb.position = (Vector2)target;
                }
            }
        }
    }

    private void SetCurrentSpeed(float speed)
    {
        rb.velocity = new Vector2(speed, 0);
    }

    public bool ReadyToStrike()
    {
        // A zero x velocity is how a parked cloud is recognised.
        return rb && rb.velocity.x == 0 && !alreadyStriked;
    }

    public void MoveToTarget(Vector3 target, int direction)
    {
        Vector3 position = target;
        // The cloud starts on the side opposite its travel: target x 10, entryDistance 3 and
        // direction 1 give a start x of 7.
        position.x -= entryDistance * direction;
        rb.position = position;
        SetCurrentSpeed(speed * direction);
        this.target = target;
        this.direction = direction;
        transform.localScale = AKUtils.FlipSizeX(transform.localScale, direction < 0);
    }

    public void Strike()
    {
        StartCoroutine(StrikeCoroutine());
    }

    private IEnumerator StrikeCoroutine()
    {
        alreadyStriked = true;
        thunderStrike.Strike();
        AKUtils.PlaySoundIfNotNull(audioSource, strikeSound);
        yield return new WaitForSeconds(strikeDelay);
        Exit();
    }

    private void Exit()
    {
        SetCurrentSpeed(speed * direction);
        exiting = true;
        alreadyStriked = false;
    }
}
