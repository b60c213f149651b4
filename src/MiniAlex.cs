/*
 * A small walker that moves at a constant horizontal speed. When it stands on the floor with a
 * wall ahead and headroom above, it hops. Entering any child trigger turns it around.
 */
using UnityEngine;

public class MiniAlex : MonoBehaviour, IChildOnTriggerEnter2D {
    [SerializeField] float speed;
    [SerializeField] float jumpForce;

    [SerializeField] EdgeDetector floorDetector;
    [SerializeField] EdgeDetector nextWallDetector;
    [SerializeField] EdgeDetector topWallDetector;

    /// <summary>
    /// This is +1 for +x and -1 for the other way; it flips together with the x scale.
    /// </summary>
    private float speedSign = 1;
    Rigidbody2D rb;
    /// <summary>
    /// A jump clears this flag, and only losing the floor sets it again, so the floor still being
    /// detected just after the impulse cannot cause a second jump.
    /// </summary>
    bool readyToJump = true;
    private Animator animator;

    void Start() {
        rb = GetComponent<Rigidbody2D>();
        animator = GetComponentInChildren<Animator>();
    }

    void Update() {
        MantainHorizontalSpeed();
        CheckCollisions();
    }

    void MantainHorizontalSpeed() {
        // Vertical velocity is kept so that gravity and jumps still act.
        rb.velocity = new Vector2(speed * speedSign, rb.velocity.y);
    }

    void CheckCollisions() {
        if (floorDetector.Solid()) {
            if (readyToJump) {
                animator.SetBool("onAir", false);
                if (nextWallDetector.Solid() && !topWallDetector.Solid()) {
                    Jump();
                }
            }
        } else {
            readyToJump = true;
        }
    }

    void Jump() {
        rb.AddForce(new Vector2(0, jumpForce), ForceMode2D.Impulse);
        readyToJump = false;
        animator.SetBool("onAir", true);
    }

    public void OnChildTriggerEnter2D(ChildCollider childCollider, Collider2D collision) {
        ChangeDirection();
    }

    void ChangeDirection() {
        transform.localScale = AKUtils.FlipSizeX(transform.localScale);
        speedSign *= -1;
    }
}
