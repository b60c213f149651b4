/*
 * Drives a propeller craft: each Jump press applies one upward force to the Rigidbody, and left or
 * right change the horizontal speed by a fixed step each physics step. Update turns button-down
 * events into flags. FixedUpdate consumes the jump flag, so presses between physics steps are
 * kept, while the fire flag is consumed within Update. Both velocity components are clamped every
 * physics step. Explode, called from the water trigger or the propeller script, spawns a falling
 * prefab under the camera when the scene has a BottomLevel, or otherwise the on-foot prefab with
 * the main music, followed by explosion particles.
 */
using Assets.Scripts.Manager;
using UnityEngine;

public class AlexPeticopterController : MonoBehaviour
{
    [Header("Physics")]
    [SerializeField] private float propellerThrust;
    [SerializeField] private float maxVerticalSpeed;
    [SerializeField] private float horizontalAcceleration;
    [SerializeField] private float maxHorizontalSpeed;

    [Header("Projectiles")]
    [SerializeField] private GameObject projectilePrefab;
    [SerializeField] private Transform projectileSpawn;

    [Header("Explotion")]
    [SerializeField] private GameObject alexPrefab;
    [SerializeField] private GameObject alexFallingPrefab;
    [SerializeField] private ParticlesSwap explosionParticles;

    [Header("Instructions")]
    [SerializeField] private bool showInstructions;
    [SerializeField] private GameObject instructionsSprite;

    private Rigidbody2D rb;
    private bool inputLeft;
    private bool inputRight;
    private bool jumpIsPressed;
    private bool fireIsPressed;
    private float currentHorizontalSpeed;
    private Transform cameraTransform;
    private GameObject projectileInstance;
    private Rewired.Player player;
    private BottomLevel bottomLevel;
    private bool alreadyExploded;

    private void Start()
    {
        player = Rewired.ReInput.players.GetPlayer(0);
        rb = GetComponent<Rigidbody2D>();
        bottomLevel = FindObjectOfType<BottomLevel>();
        cameraTransform = Camera.main.transform;

        // The instructions sprite is shown either when the inspector flag is set or when demo mode
        // is enabled.
        if (showInstructions || DemoMode.DemoModeEnabled)
        {
            instructionsSprite.SetActive(true);
        }
    }

    private void Update()
    {
        ReadInput();
        HandleFlip();
        HandleShoot();
    }

    private void FixedUpdate()
    {
        CalculateHorizontalSpeed();
        CalculateThrust();
        UpdateVelocity();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Water Surface"))
        {
            Explode();
        }
    }

    private void ReadInput()
    {
        inputLeft = player.GetButton("Movement Left");
        inputRight = player.GetButton("Movement Right");
        if (player.GetButtonDown("Jump"))
        {
            jumpIsPressed = true;
        }
        if (player.GetButtonDown("Fire"))
        {
            fireIsPressed = true;
        }
    }

    private void HandleFlip()
    {
        if (inputLeft || inputRight)
        {
            // When both directions are held, inputRight decides the facing.
            transform.localScale = AKUtils.FlipSizeX(transform.localScale, inputRight);
        }
    }

    private void CalculateHorizontalSpeed()
    {
        // Right takes priority over left when both are held.
        if (inputRight)
        {
            currentHorizontalSpeed += horizontalAcceleration;
        }
        else if (inputLeft)
        {
            currentHorizontalSpeed -= horizontalAcceleration;
        }
        else if (Mathf.Abs(currentHorizontalSpeed) > horizontalAcceleration)
        {
            currentHorizontalSpeed -= horizontalAcceleration * Mathf.Sign(currentHorizontalSpeed);
        }
        else
        {
            currentHorizontalSpeed = 0;
        }
    }

    private void CalculateThrust()
    {
        if (jumpIsPressed)
        {
            jumpIsPressed = false;
            // Each press applies one force for a single physics step, and the flag is cleared so
            // it is not applied again.
            rb.AddForce(new Vector2(0, propellerThrust));
        }
    }

    private void UpdateVelocity()
    {
        // Vertical speed comes from the Rigidbody itself, so this clamp limits whatever the thrust
        // and physics have produced.
        var ySpeed = Mathf.Clamp(rb.velocity.y, -maxVerticalSpeed, maxVerticalSpeed);
        // Storing the clamped value stops the horizontal speed from building up past the limit.
        // Reversing direction then starts from the maximum rather than from a larger number.
        currentHorizontalSpeed = Mathf.Clamp(currentHorizontalSpeed, -maxHorizontalSpeed, maxHorizontalSpeed);

        rb.velocity = new Vector2(currentHorizontalSpeed, ySpeed);
    }

    private void HandleShoot()
    {
        if (fireIsPressed && !projectileInstance & !PauseManager.Instance.Paused)
        {
            projectileInstance = Instantiate(projectilePrefab, projectileSpawn.position, new Quaternion());
            // The projectile's direction follows the facing that HandleFlip set through the sign
            // of the x scale.
            if (transform.localScale.x > 0)
            {
                projectileInstance.GetComponent<PunchWave>().SetDirection(HorizontalDirection.Right);
            }
            else
            {
                projectileInstance.GetComponent<PunchWave>().SetDirection(HorizontalDirection.Left);
            }

            // The null-conditional call skips this when no AchievementsManager instance exists.
            AchievementsManager.Instance?.DisablePacifistAchievement();
        }
        // A press that cannot shoot now is dropped, not kept for later.
        fireIsPressed = false;
    }

    public void Explode()
    {
        if (!alreadyExploded)
        {
            // bottomLevel was looked up at Start, and its presence decides whether the craft falls
            // into water or lands on foot.
            if (bottomLevel)
            {
                Instantiate(alexFallingPrefab, transform.position, new Quaternion(), cameraTransform);
            }
            else
            {
                AudioManager.Instance.PlayMainMusic();
                Instantiate(alexPrefab, transform.position, new Quaternion());
            }

            Destroy(gameObject);
            // Destruction is deferred, so the position is still valid for the particles.
            explosionParticles.Spawn(transform.position);
            // Both the propeller and the water can call Explode, and the flag makes sure only the
            // first call spawns anything.
            alreadyExploded = true;
        }
    }
}
