/*
 * Runs an auto-scrolling motorbike that starts after startDelay, or at once if right is held. Once
 * started, xVelocity stays between minSpeed and maxSpeed, and left or right changes it. Update
 * reads input and plays a landing sound. FixedUpdate runs speed, jump, the velocity write and the
 * first placement, in that order. Jump speed and jump height are interpolated from where xVelocity
 * sits between minSpeed and maxSpeed, so faster riding jumps harder and higher. Vertical motion is
 * integrated by hand in yVelocity, and the Rigidbody's own gravity is used only until the wheels
 * first touch the floor.
 */
using System.Collections;
using UnityEngine;

public class AlexMotorbikeController : MonoBehaviour
{
    [Header("Movement")]
    [SerializeField] private float startDelay;
    [SerializeField] private float minSpeed;
    [SerializeField] private float maxSpeed;
    [SerializeField] private float acceleration;

    [Header("Jump")]
    [SerializeField] private float minJumpSpeed;
    [SerializeField] private float maxJumpSpeed;
    [SerializeField] private float gravity;
    [SerializeField] private float minJumpHeight;
    [SerializeField] private float maxJumpHeight;

    [Header("Collision")]
    [SerializeField] private GameObject head;
    [SerializeField] private GameObject wheels;
    [SerializeField] private LayerMask floorLayers;

    [Header("Sounds")]
    [SerializeField] private AbstractSoundSwap jumpSound;
    [SerializeField] private AbstractSoundSwap floorCollisionSound;

    private Collider2D wheelsCollider;
    private Collider2D headCollider;
    private bool started;
    private Animator animator;
    private bool inputLeft;
    private bool inputRight;
    private bool jumpBeingPressed;
    private bool jumpIsPressed;
    private Rigidbody2D rb;
    protected float xVelocity;
    protected float yVelocity;
    private float currentJumpMaxHeight;
    private float currentJumpStartHeight;
    private float currentJumpSpeed;
    private bool falling;
    private AudioSource audioSource;
    protected Rewired.Player player;
    /// <summary>
    /// Starting as true means no landing sound plays if the wheels begin on the floor.
    /// </summary>
    private bool wheelsWereColliding = true;
    private bool firstRelocation;

    protected virtual void Start()
    {
        player = Rewired.ReInput.players.GetPlayer(0);
        AudioManager.Instance.PlayMotorbikeMusic();
        animator = GetComponentInChildren<Animator>();
        rb = GetComponent<Rigidbody2D>();
        audioSource = GetComponent<AudioSource>();
        wheelsCollider = wheels.GetComponent<Collider2D>();
        headCollider = head.GetComponent<Collider2D>();
        StartCoroutine(StartMovingCoroutine());
        currentJumpSpeed = minJumpSpeed;
    }

    protected virtual void Update()
    {
        ReadInput();
        Sounds();
    }

    private void FixedUpdate()
    {
        // Once started is true it never goes back to false, so the bike keeps moving from then on.
        if (started || inputRight)
        {
            StartMoving();
        }

        CalculateMotorBikeSpeed();
        HandleJump();
        UpdateVelocity();
        CalculateFirstRelocation();
    }

    private void ReadInput()
    {
        inputLeft = player.GetButton("Movement Left");
        inputRight = player.GetButton("Movement Right");
        jumpBeingPressed = player.GetButton("Jump");
        if (player.GetButtonDown("Jump"))
        {
            jumpIsPressed = true;
        }
    }

    private void StartMoving()
    {
        started = true;
        animator.SetBool("moving", true);
    }

    private IEnumerator StartMovingCoroutine()
    {
        yield return new WaitForSeconds(startDelay);

        if (!started)
        {
            StartMoving();
        }
    }

    /// <summary>
    /// Before the start, xVelocity is left at 0. On the first started step it is raised to at least
    /// minSpeed; with minSpeed 3 and no input, 0 becomes 3. The acceleration is applied per physics
    /// step and is not scaled by time.
    /// </summary>
    private void CalculateMotorBikeSpeed()
    {
        if (started)
        {
            if (inputLeft)
            {
                xVelocity -= acceleration;
            }
            else if (inputRight)
            {
                xVelocity += acceleration;
            }

            if (xVelocity > maxSpeed)
            {
                xVelocity = maxSpeed;
            }
            else if (xVelocity < minSpeed)
            {
                xVelocity = minSpeed;
            }
        }
    }

    private void HandleJump()
    {
        // The wheels touching a floor layer is the only test for being grounded.
        if (wheelsCollider.IsTouchingLayers(floorLayers))
        {
            animator.SetBool("onFloor", true);
            falling = false;
            if (jumpIsPressed)
            {
                jumpIsPressed = false;
                // The jump speed is computed before it is copied into yVelocity, and the jump
                // height is set from the same xVelocity.
                CalculateCurrentJumpSpeed();
                yVelocity = currentJumpSpeed;
                // The start height is recorded so the held-jump ceiling is measured from the
                // take-off point.
                currentJumpStartHeight = rb.position.y;
                CalculateCurrentJumpHeight();
                AKUtils.PlaySoundIfNotNull(audioSource, jumpSound);
                Floor(false);
            }
            else
            {
                // The base version sets yVelocity to -gravity, which keeps the wheels pushed down
                // onto the floor each step.
                ResetYSpeed();
                Floor(true);
            }
        }
        else
        {
            animator.SetBool("onFloor", false);
            // A press in the air is dropped, so it does not jump on landing.
            jumpIsPressed = false;
            // While Jump is held, upward speed stays constant until the height limit is reached,
            // the button is released or the head touches a floor layer. After that, falling stays
            // true until the wheels land, so holding Jump again in the air cannot climb.
            if (jumpBeingPressed && rb.position.y < currentJumpStartHeight + currentJumpMaxHeight && !falling && !headCollider.IsTouchingLayers(floorLayers))
            {
                yVelocity = currentJumpSpeed;
            }
            else
            {
                falling = true;
                Gravity();
            }
        }
    }

    /// <summary>
    /// Height rises in a straight line with speed. For example, jump heights 2 to 4, speeds 3 to 7
    /// and xVelocity 5 give percent 0.5 and a height of 3.
    /// </summary>
    private void CalculateCurrentJumpHeight()
    {
        /*
         * Formulas para y = mx + b
         * 
         * m = (y2 – y1) / (x2 – x1)
         * b = y1 – m*x1
         */
        var yHeightDistance = maxJumpHeight - minJumpHeight;
        var xSpeedDistance = maxSpeed - minSpeed;
        var percent = (xVelocity - minSpeed) / xSpeedDistance;
        currentJumpMaxHeight = minJumpHeight + yHeightDistance * percent;
    }

    /// <summary>
    /// Speed maps to jump speed in the same way. For example, jump speeds 4 to 8, speeds 3 to 7 and
    /// xVelocity 6 give percent 0.75 and a jump speed of 7.
    /// </summary>
    private void CalculateCurrentJumpSpeed()
    {
        /*
         * Formulas para y = mx + b
         * 
         * m = (y2 – y1) / (x2 – x1)
         * b = y1 – m*x1
         */
        var xSpeedTravelled = xVelocity - minSpeed;
        var xSpeedDistance = maxSpeed - minSpeed;
        var ySpeedDistance = maxJumpSpeed - minJumpSpeed;
        var percent = xSpeedTravelled / xSpeedDistance;

        currentJumpSpeed = minJumpSpeed + ySpeedDistance * percent;
    }

    /// <summary>
    /// Removes gravity once per physics step, then limits the magnitude to the last jump speed in
    /// both directions. For example, with jump speed 6 and gravity 0.5, yVelocity goes 6, 5.5 and
    /// so on down to -6, and stays there.
    /// </summary>
    private void Gravity()
    {
        yVelocity -= gravity;
        if (Mathf.Abs(yVelocity) > currentJumpSpeed)
        {
            yVelocity = Mathf.Sign(yVelocity) * currentJumpSpeed;
        }
    }

    private void UpdateVelocity()
    {
        rb.velocity = new Vector2(xVelocity, yVelocity);
    }

    private void Sounds()
    {
        if (wheelsCollider.IsTouchingLayers(floorLayers))
        {
            if (!wheelsWereColliding)
            {
                wheelsWereColliding = true;
                AKUtils.PlaySoundIfNotNull(audioSource, floorCollisionSound);
            }
        }
        else
        {
            wheelsWereColliding = false;
        }
    }

    private void CalculateFirstRelocation()
    {
        if (!firstRelocation)
        {
            if (wheelsCollider.IsTouchingLayers(floorLayers))
            {
                // After the first landing the Rigidbody's gravity is switched off, and the manual
                // Gravity method alone moves the bike vertically.
                rb.gravityScale = 0;
                firstRelocation = true;
            }
            else
            {
                rb.gravityScale = 100;
            }
        }
    }

    /// <summary>
    /// The default grounded vertical speed is one step of gravity pointing downward.
    /// </summary>
    protected virtual void ResetYSpeed()
    {
        yVelocity = -gravity;
    }

    protected virtual void Floor(bool activated)
    {

    }
}
