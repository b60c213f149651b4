/*
 * StepMover variant that jumps during every physics step in which it is active and its floor
 * detector reports solid ground.
 */
using UnityEngine;

public class Hopper : StepMover
{
    [SerializeField] private EdgeDetector floorDetector;
    [SerializeField] private float jumpForce;

    protected override void FixedUpdate()
    {
        base.FixedUpdate();
        if (active && floorDetector.Solid())
        {
            Jump();
        }
    }

    private void Jump()
    {
        // Clearing vertical speed first gives every jump the same impulse, whatever the leftover
        // fall speed.
        rb.velocity = new Vector2(rb.velocity.x, 0);
        rb.AddForce(new Vector2(0, jumpForce));
    }
}
