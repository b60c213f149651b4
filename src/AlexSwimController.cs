/*
 * Moves Alex under water by rebuilding the Rigidbody velocity each physics step from the current
 * one. Held directions swim with fixed accelerations per second; otherwise Alex floats upward up
 * to maxFloatingSpeed and slows horizontally toward zero. Both axes are capped after they change.
 * A coroutine spawns bubbles every bubblesDelay. Child trigger callbacks store a ladder exit
 * position while a WaterToLadder is touched, and holding up while one is stored swaps Alex for the
 * on-foot prefab in ladder mode.
 */
using Assets.Scripts.EventCollider;
using System.Collections;
using UnityEngine;

public class AlexSwimController : MonoBehaviour, IChildOnTriggerEnter2D, IChildOnTriggerExit2D
{
    [Header("Swimming")]
    [SerializeField] private float floatingAcceleration;
    [SerializeField] private float maxFloatingSpeed;
    [SerializeField] private float verticalSwimmingAcceleration;
    [SerializeField] private float horizontalSwimmingAcceleration;
    [SerializeField] private float maxVerticalSwimmingSpeed;
    [SerializeField] private float maxHorizontalSwimmingSpeed;

    [Header("Bubbles")]
    [SerializeField] private ParticlesSwap bubblesParticles;
    [SerializeField] private Transform bubblesSpawn;
    [SerializeField] private float bubblesDelay;

    [Header("Water To Ladder")]
    [SerializeField] private GameObject alexPrefab;

    public Rigidbody2D Rigidbody2D { get; private set; }

    private Animator animator;
    private Rewired.Player player;
    private Vector3 originalScale;
    /// <summary>
    /// A null value means Alex is not at a ladder exit.
    /// </summary>
    private Vector3? alexLadderPosition;

    private void Start()
    {
        player = Rewired.ReInput.players.GetPlayer(0);
        animator = GetComponent<Animator>();
        Rigidbody2D = GetComponent<Rigidbody2D>();
        originalScale = transform.localScale;

        StartCoroutine(BubblesCoroutine());
    }

    private void Update()
    {
        animator.SetBool("onWater", true);

        if (alexLadderPosition != null && player.GetButton("Movement Up"))
        {
            LadderMode();
        }
    }

    private void FixedUpdate()
    {
        Rigidbody2D.velocity = new Vector2(HorizontalSpeed(), VerticalSpeed());
    }

    private float VerticalSpeed()
    {
        float ySpeed;

        // Either vertical button switches to swimming, and VerticalSwim gives up priority over
        // down.
        if (player.GetButton("Movement Up") || player.GetButton("Movement Down"))
        {
            ySpeed = VerticalSwim();
        }
        else
        {
            ySpeed = Float();
        }

        return ySpeed;
    }

    private float Float()
    {
        // Floating has no lower bound, so a downward speed left over from swimming recovers
        // gradually. For example, floatingAcceleration 2 with fixedDeltaTime 0.02 adds 0.04 each
        // step.
        float verticalSpeed = Rigidbody2D.velocity.y + floatingAcceleration * Time.fixedDeltaTime;

        if (verticalSpeed > maxFloatingSpeed)
        {
            verticalSpeed = maxFloatingSpeed;
        }

        return verticalSpeed;
    }

    private float VerticalSwim()
    {
        float ySpeed;

        if (player.GetButton("Movement Up"))
        {
            ySpeed = Rigidbody2D.velocity.y + verticalSwimmingAcceleration * Time.fixedDeltaTime;

            // The cap tests the new velocity, so no step overshoots it. Upward limit is swim plus
            // floating speed, e.g. 3 + 1 = 4.
            if (ySpeed > maxVerticalSwimmingSpeed + maxFloatingSpeed)
            {
                ySpeed = maxVerticalSwimmingSpeed + maxFloatingSpeed;
            }
        }
        else
        {
            ySpeed = Rigidbody2D.velocity.y - verticalSwimmingAcceleration * Time.fixedDeltaTime;

            if (ySpeed < -maxVerticalSwimmingSpeed)
            {
                ySpeed = -maxVerticalSwimmingSpeed;
            }
        }

        return ySpeed;
    }

    private float HorizontalSpeed()
    {
        float xSpeed;

        if (player.GetButton("Movement Right"))
        {
            // Facing is set from the scale stored at Start, so repeated flips never compound.
            transform.localScale = originalScale;
            xSpeed = Rigidbody2D.velocity.x + horizontalSwimmingAcceleration * Time.fixedDeltaTime;
        }
        else if (player.GetButton("Movement Left"))
        {
            transform.localScale = AKUtils.FlipSizeX(originalScale);
            xSpeed = Rigidbody2D.velocity.x - horizontalSwimmingAcceleration * Time.fixedDeltaTime;
        }
        else
        {
            xSpeed = Rigidbody2D.velocity.x;
            if (xSpeed > 0)
            {
                // Braking stops at zero rather than crossing into the other direction. With
                // acceleration 5 and fixedDeltaTime 0.02 the step is 0.1, so a speed of 0.05
                // becomes 0.
                if (Rigidbody2D.velocity.x - horizontalSwimmingAcceleration * Time.fixedDeltaTime < 0)
                {
                    xSpeed = 0;
                }
                else
                {
                    xSpeed = Rigidbody2D.velocity.x - horizontalSwimmingAcceleration * Time.fixedDeltaTime;
                }
            }
            else if (xSpeed < 0)
            {
                if (Rigidbody2D.velocity.x + horizontalSwimmingAcceleration * Time.fixedDeltaTime > 0)
                {
                    xSpeed = 0;
                }
                else
                {
                    xSpeed = Rigidbody2D.velocity.x + horizontalSwimmingAcceleration * Time.fixedDeltaTime;
                }
            }
        }

        // Like the vertical cap, it tests the new velocity, so the limit holds from this step.
        if (xSpeed > maxHorizontalSwimmingSpeed)
        {
            xSpeed = maxHorizontalSwimmingSpeed;
        }
        else if (xSpeed < -maxHorizontalSwimmingSpeed)
        {
            xSpeed = -maxHorizontalSwimmingSpeed;
        }

        return xSpeed;
    }

    private IEnumerator BubblesCoroutine()
    {
        // The loop condition is checked once per cycle, before each wait.
        while (gameObject.activeInHierarchy && enabled)
        {
            yield return new WaitForSeconds(bubblesDelay);
            bubblesParticles.Spawn(bubblesSpawn.position);
        }
    }

    public void OnChildTriggerEnter2D(ChildCollider child, Collider2D collider)
    {
        // Entering is detected by a WaterToLadder component, while leaving is detected by the
        // "Water To Ladder" tag, so the exit collider needs both.
        if (collider.TryGetComponent<WaterToLadder>(out var waterToLadder))
        {
            alexLadderPosition = waterToLadder.AlexPosition();
        }
    }

    public void OnChildTriggerExit2D(ChildCollider child, Collider2D collider)
    {
        if (collider.CompareTag("Water To Ladder"))
        {
            alexLadderPosition = null;
        }
    }

    private void LadderMode()
    {
        // The stored position is read before the object is destroyed and is used for the new
        // prefab.
        var position = alexLadderPosition.Value;

        Destroy(gameObject);

        // The new on-foot Alex is told to start from the water-to-ladder state.
        Instantiate(alexPrefab, position, Quaternion.identity).GetComponentInChildren<AlexMovementController>().WaterToLadder();
    }
}
