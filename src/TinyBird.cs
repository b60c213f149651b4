/*
 * An idle bird that flies off the first time the player or an Alex Punch Wave touches it. It plays
 * its fly animation, launches at a random angle and speed within the inspector ranges, and then
 * disables itself.
 */
using UnityEngine;

public class TinyBird : MonoBehaviour
{
    [SerializeField] private float minAngle, maxAngle;
    [SerializeField] private float minSpeed, maxSpeed;

    Animator animator;
    Rigidbody2D rb;

    private void Start()
    {
        animator = GetComponent<Animator>();
        rb = GetComponent<Rigidbody2D>();
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if ((collider.CompareTag("Player") || collider.CompareTag("Alex Punch Wave")) && enabled)
        {
            animator.SetTrigger("fly");
            // The angle, in degrees, turns Vector2.right counterclockwise: 0 flies right, 90 flies
            // up and 180 flies left.
            rb.velocity = Quaternion.Euler(0, 0, Random.Range(minAngle, maxAngle)) * Vector2.right * Random.Range(minSpeed, maxSpeed);

            // The sprite is flipped only when the bird flies to the right.
            if (rb.velocity.x > 0)
                transform.localScale = AKUtils.FlipSizeX(transform.localScale);

            enabled = false;
        }
    }
}
