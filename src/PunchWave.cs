/*
 * Horizontal projectile. SetDirection gives the rigidbody a constant velocity of speed, to the
 * left or right, flipping the x scale when going left. It plays its sound each time it is enabled.
 * It explodes on floor or red-bubble triggers, spawning particles and destroying itself.
 */
using UnityEngine;

public class PunchWave : MonoBehaviour
{
    [SerializeField]
    private float speed;

    [SerializeField]
    private AbstractSoundSwap waveSound;

    [SerializeField]
    private ParticlesSwap explosion;

    private Rigidbody2D rb;

    void Awake()
    {
        rb = GetComponent<Rigidbody2D>();        
    }

    private void OnEnable()
    {
        AudioManager.Instance.PlaySound(waveSound.Clip());
    }

    protected virtual void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.CompareTag("Floor") || collider.CompareTag("Red Bubble"))
        {
            Explode();
        }
    }

    /// <summary>
    /// Velocity is set once here, so later speed changes need another call.
    /// </summary>
    internal void SetDirection(HorizontalDirection direction)
    {
        if (HorizontalDirection.Left.Equals(direction))
        {
            rb.velocity = new Vector2(-speed, 0);
            transform.localScale = AKUtils.FlipSizeX(transform.localScale);
        }
        else
        {
            rb.velocity = new Vector2(speed, 0);
        }
    }

    protected void Explode()
    {
        explosion?.Spawn(transform.position);
        Destroy(gameObject);
    }

    public void AddSpeed(float speedToAdd)
    {
        // Only affects velocity set by a later SetDirection.
        speed += speedToAdd;
    }
}
