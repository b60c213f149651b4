/*
 * Moves a 2D body along the x axis only. Move sets a starting speed and two accelerations, and
 * each physics step adds one of them to the speed and sets vertical velocity to zero.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class ChokkinaPowerball : MonoBehaviour
{
    private float forwardAcceleration, backwardsAcceleration;

    private Rigidbody2D rb;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
    }

    private void FixedUpdate()
    {
        // Mathf.Sign returns 1 for zero. While the velocity points against forwardAcceleration,
        // forwardAcceleration applies; once both share a sign, backwardsAcceleration applies. For
        // example, with speed 5, forward -10 and a 0.02 step, x drops by 0.2 each step until it
        // turns negative.
        if (Mathf.Sign(rb.velocity.x) != Mathf.Sign(forwardAcceleration))
            rb.velocity = new Vector2(rb.velocity.x + forwardAcceleration * Time.fixedDeltaTime, 0);
        else
            rb.velocity = new Vector2(rb.velocity.x + backwardsAcceleration * Time.fixedDeltaTime, 0);
    }

    public void Move(float initialSpeed, float forwardAcceleration, float backwardsAcceleration)
    {
        rb.velocity = new Vector2(initialSpeed, 0);
        this.forwardAcceleration = forwardAcceleration;
        this.backwardsAcceleration = backwardsAcceleration;
    }
}
