/*
 * Fixed-step jump that sets the rigidbody's vertical velocity directly. While the foot trigger
 * touches anything, a Jump press sets an upward speed. That speed holds until the button is
 * released, the body rises jumpHeight above the take-off point, or the head hits a ceiling. After
 * that, whenever the body is off the floor and not jumping, the vertical speed is forced to the
 * same magnitude downward.
 */
using UnityEngine;
using Rewired;

public class AlexJumpController : MonoBehaviour
{
    [SerializeField] private Rigidbody2D alexRigidbody = null;
    [SerializeField] private AlexHeadController headController = null;
    [SerializeField] private float jumpSpeed = 0;
    [SerializeField] private float jumpHeight = 0;
    bool jumping = false;
    private float jumpStartHeight;
    private Animator animator;
    private Player player;

    public bool OnFloor { get; private set; }

    void Start()
    {
        player = ReInput.players.GetPlayer(0);
        animator= GetComponentInParent<Animator>();
    }

    void FixedUpdate()
    {
        if (OnFloor && player.GetButtonDown("Jump"))
        {
            Jump();
        }

        // Checked every step, not only while jumping. Clearing jumping here lets the Fall branch
        // below apply in this same step when airborne.
        if (player.GetButtonUp("Jump") || alexRigidbody.position.y > jumpStartHeight + jumpHeight || headController.Cealing)
        {
            jumping = false;
        }

        if (!OnFloor && !jumping)
        {
            Fall();
        }
    }

    /// <summary>
    /// Any trigger contact counts as floor, because no tag or layer is checked.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        OnFloor = true;
        animator.SetBool("Jump", false);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        OnFloor = false;
    }

    void Jump()
    {
        jumping = true;
        jumpStartHeight = alexRigidbody.position.y;
        SetVerticalSpeed(jumpSpeed);
        animator.SetBool("Jump", true);
    }

    void Fall()
    {
        jumping = false;
        // Falling uses the jump speed negated, so descent is at a constant rate rather than
        // accelerating.
        SetVerticalSpeed(-jumpSpeed);
        animator.SetBool("Jump", true);
    }

    private void SetVerticalSpeed(float speed)
    {
        alexRigidbody.velocity = new Vector2(alexRigidbody.velocity.x, speed);
    }
}
