/*
 * Moves right at constant velocity while FixedUpdate overrides y so the path follows a sine wave
 * of the horizontal distance travelled.
 */
using UnityEngine;

public class SineProjectile : MonoBehaviour
{
    public float speed;

    [SerializeField] private float loopFrequency;
    [SerializeField] private float amplitude;

    private Rigidbody2D rb;

    private Vector2 startPosition;

    // Start is called before the first frame update
    void Start()
    {
        rb = GetComponent<Rigidbody2D>();
        rb.velocity = new Vector2(speed, 0);
        startPosition = rb.position;
    }

    void FixedUpdate()
    {
        SineMovement();
    }

    private void SineMovement()
    {
        // The offset is sin of distance times loopFrequency, scaled by half the amplitude.
        // Amplitude 2 swings one unit above and below, and a full wave spans 2π divided by
        // loopFrequency units.
        rb.position = new Vector2(rb.position.x, startPosition.y + Mathf.Sin((rb.position.x - startPosition.x) * loopFrequency) * amplitude / 2);
    }
}
