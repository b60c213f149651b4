/*
 * Flies a Rigidbody2D from player 0's axes and fires a projectile when Fire is pressed. Each
 * physics step FixedUpdate rebuilds the velocity from the current one, passing each axis through
 * CalculateSpeed and then capping the vector's length. Update fires only when the game is not
 * paused and no cooldown is running, and the cooldown coroutine re-enables shooting only while
 * playerControl is still true. LoseControl switches to a fixed horizontal speed and turns shooting
 * off, and LateUpdate snaps the position with AKUtils.Round32. Entering a Floor or Destroyable
 * trigger reports the death to GameController.
 */
using Assets.Scripts.Manager;
using System.Collections;
using UnityEngine;

public class AlexAircraftController : MonoBehaviour
{
    [Header("Movement")]
    [SerializeField] private float acceleration;
    [SerializeField] private float topSpeed;

    [Header("Shot")]
    [SerializeField] private GameObject projectilePrefab;
    [SerializeField] private Transform projectileSpawn;
    [SerializeField] private float shotCooldown;

    private Rewired.Player player;
    private Rigidbody2D rb;
    private float speed;
    private bool canShoot = true;
    private bool playerControl = true;

    private void Start()
    {
        player = Rewired.ReInput.players.GetPlayer(0);
        rb = GetComponent<Rigidbody2D>();
        AudioManager.Instance.PlayAircraftMusic();
    }

    private void Update()
    {
        if (!PauseManager.Instance.Paused && canShoot && player.GetButtonDown("Fire"))
        {
            Shoot();
        }
    }

    private void FixedUpdate()
    {
        var velocity = new Vector2();

        if (playerControl)
        {
            velocity.x = CalculateSpeed(rb.velocity.x, "Horizontal Axis");
            velocity.y = CalculateSpeed(rb.velocity.y, "Vertical Axis");

            // Each axis is capped on its own, so full diagonal input can reach topSpeed on both
            // axes. Scaling the vector keeps the combined speed at topSpeed: with topSpeed 5, (5,
            // 5) becomes about (3.54, 3.54).
            if (velocity.magnitude > topSpeed)
            {
                velocity = velocity.normalized * topSpeed;
            }

            rb.velocity = velocity;
        }
        else
        {
            // Without control, the velocity is overwritten every step with the speed passed to
            // LoseControl, and vertical motion is zero.
            velocity.x = speed;
            velocity.y = 0;
            rb.velocity = velocity;
        }
    }

    private void LateUpdate()
    {
        // LateUpdate runs after Update and the physics step, so the rounded position is the one
        // used for the rest of the frame.
        transform.position = AKUtils.Round32(transform.position);
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.CompareTag("Floor") || collider.gameObject.CompareTag("Destroyable"))
        {
            GameController.Instance.AlexDies();
        }
    }

    /// <summary>
    /// Moves one velocity component toward the stick's share of topSpeed by acceleration per
    /// second, and brakes toward zero when the stick is centred. For example, with topSpeed 10 and
    /// input 0.5, a speed of 4 rises by acceleration * fixedDeltaTime but stops at 5, while a speed
    /// of 8 is cut straight to 5.
    /// </summary>
    private float CalculateSpeed(float currentSpeed, string axis)
    {
        float inputValue = player.GetAxis(axis);

        if (inputValue > 0)
        {
            currentSpeed += acceleration * Time.fixedDeltaTime;
            // The cap tests the new speed, so an axis already above its input's share drops to
            // that share in one step rather than slowing gradually.
            if (currentSpeed > inputValue * topSpeed)
            {
                currentSpeed = inputValue * topSpeed;
            }
        }
        else if (inputValue < 0)
        {
            currentSpeed -= acceleration * Time.fixedDeltaTime;
            if (currentSpeed < inputValue * topSpeed)
            {
                currentSpeed = inputValue * topSpeed;
            }
        }
        else if (currentSpeed > 0)
        {
            // This test compares against acceleration itself, not acceleration per step, so any
            // speed at or below acceleration is zeroed at once. With acceleration 20, a speed of
            // 15 becomes 0 immediately.
            if (currentSpeed > acceleration)
            {
                currentSpeed -= acceleration * Time.fixedDeltaTime;
            }
            else
            {
                currentSpeed = 0;
            }
        }
        else if (currentSpeed < 0)
        {
            if (currentSpeed < -acceleration)
            {
                currentSpeed += acceleration * Time.fixedDeltaTime;
            }
            else
            {
                currentSpeed = 0;
            }
        }

        return currentSpeed;
    }

    private void Shoot()
    {
        // Instanciamos la bola de energía
        var ball = Instantiate(projectilePrefab, projectileSpawn.position, new Quaternion()).GetComponent<PunchWave>();
        // Le damos la dirección y el ángulo
        ball.SetDirection(HorizontalDirection.Right);
        // Shooting stays off until the coroutine finishes its wait.
        StartCoroutine(ShootCooldownCorotuine());
    }

    private IEnumerator ShootCooldownCorotuine()
    {
        canShoot = false;
        yield return new WaitForSeconds(shotCooldown);
        // Control lost during the cooldown keeps shooting off for good.
        canShoot = playerControl;
    }

    /// <summary>
    /// Shooting is switched off at once, so a cooldown that is already running cannot turn it back
    /// on.
    /// </summary>
    public void LoseControl(float speed)
    {
        canShoot = false;
        playerControl = false;
        this.speed = speed;
    }
}
