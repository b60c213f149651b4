/*
 * Enemy that, once visible, jumps straight up over and over. Each physics step drives a cycle:
 * Jump sets an upward velocity and swaps the idle collider for the jump collider. While the body
 * is below startY plus jumpHeight and not yet falling, DecreaseSpeed rescales the speed through
 * SpeedRatio, after which Fall reverses it. When the body drops below the jump's start height with
 * its feet on a floor layer, Ground snaps it to the half-unit grid, restores the colliders and
 * starts a cooldown that holds back the next Jump.
 */
using System.Collections;
using UnityEngine;


public class JumperEnemy: MonoBehaviour
{

    [Header("Jump")]
    [SerializeField] private float jumpHeight;
    [SerializeField] private float jumpSpeed;
    [SerializeField] private float jumpCooldown;
    /// <summary>
    /// SpeedRatio subtracts the share of jumpHeight climbed from this value, so keeping it at least
    /// 1 keeps the ratio from turning negative below the apex; e.g. 1.5 gives 1.5 at takeoff and
    /// 0.5 at full height.
    /// </summary>
    [SerializeField, Min(1)] private float roughness;
    
    [Header("Collision")]
    [SerializeField] private Collider2D idleCollider;
    [SerializeField] private Collider2D jumpCollider;
    [SerializeField] private Collider2D feetCollider;
    [SerializeField] private LayerMask floorLayers;

    [SerializeField] RandomSoundSwap jumpSound;

    private bool active;
    private bool jumping;
    private bool cooldown;
    private bool falling;

    private Rigidbody2D rb;
    private float startY;
    private Animator animator;
    private AudioSource audioSource;


    void Start()
    {
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
        audioSource = GetComponent<AudioSource>();
        jumpCollider.enabled = false;
        // Ground checks compare against this before the first jump, and each Jump resets it to the
        // takeoff height.
        startY = rb.position.y;
    }

    private void OnBecameVisible()
    {
        active = true;
    }

    private void FixedUpdate()
    {
        if (active && !cooldown) {
            if (jumping)
            {
                if(rb.position.y < startY + jumpHeight && !falling)
                {
                    DecreaseSpeed();
                }
                else
                {
                    Fall();
                }
            }
            else if (!cooldown)
            {
                Jump();
            }
        }

        // This runs even while inactive or cooling down; requiring y below startY keeps it from
        // firing on the takeoff step, while the feet still touch the floor.
        if(rb.position.y < startY && feetCollider.IsTouchingLayers(floorLayers))
        {
            Ground();
        }
    }

    private void Jump()
    {   
        jumping = true;
        idleCollider.enabled = false;
        jumpCollider.enabled = true;
        // Takeoff height becomes the reference for both the apex check and SpeedRatio.
        startY = rb.position.y;
        rb.velocity = new Vector2(0, jumpSpeed);
        animator.SetBool("jumping", true);
        AKUtils.PlaySoundIfNotNull(audioSource, jumpSound.Clip());
    }

    private void DecreaseSpeed()
    {
        rb.velocity = new Vector2(0, jumpSpeed * SpeedRatio(rb.position.y));
    }

    private void Fall()
    {
        falling = true;
        // Fall is called again every step once falling is set, and the ratio grows as y drops, so
        // the descent speeds up; e.g. roughness 1 gives 0 at the apex and 1 back at startY.
        rb.velocity = new Vector2(0, -jumpSpeed * SpeedRatio(rb.position.y));
        animator.SetBool("falling", true);
    }

    private void Ground()
    {
        jumping = false;
        falling = false;
        idleCollider.enabled = true;
        jumpCollider.enabled = false;
        // Snapping undoes the slight overshoot below the floor that the grounding check relies on.
        rb.position = new Vector2(rb.position.x, FixToTile(rb.position.y));
        rb.velocity = new Vector2();
        StartCoroutine(CoolDownCoroutine());
        animator.SetBool("jumping", false);
        animator.SetBool("falling", false);
    }

    private float FixToTile(float value)
    {
        // Rounds to the nearest multiple of 0.5; e.g. 2.3 becomes 2.5 and 2.2 becomes 2.0.
        return Mathf.Round(value * 2) / 2;
    }

    private float SpeedRatio(float y)
    {
        return roughness - (y - startY) / jumpHeight;
    }

    private IEnumerator CoolDownCoroutine()
    {
        // While this flag is set, FixedUpdate neither continues nor starts a jump.
        cooldown = true;
        yield return new WaitForSeconds(jumpCooldown);
        cooldown = false;
    }
}
