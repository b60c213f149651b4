/*
 * Kinematic platformer movement that writes the transform directly instead of using rigidbody
 * velocity. Update reads input for jump, jump release, ladder start and stop, and crouch.
 * FixedUpdate then caches the position and integrates speeds with acceleration, friction, gravity
 * and clamps. It steps the transform in tenths against CommonFunctions.Solids, drives the
 * animator, recomputes ground and climbing state, and finally resizes the box collider for
 * crouching.
 */
using UnityEngine;
using Rewired;

public class AlexMovementController : MonoBehaviour
{
    public bool OnCrouch { get; private set; } = false;
    public bool OnGround { get; private set; } = false;
    public float HorizontalSpeed { get; set; } = 0;

    /// <summary>
    /// 0 when off a ladder, 1 while climbing or holding on going up, 2 going down; the animator
    /// receives it as "onClimbing".
    /// </summary>
    int onClimbing = 0;

    private bool canMove;
    private bool isMoving;
    /// <summary>
    /// Once set in the air, the sprite's facing can't flip again until a downward collision or
    /// leaving a ladder clears it.
    /// </summary>
    private bool hasChangedSpriteOnAir = false;

    /// <summary>
    /// Cached transform position used by every solid query. It is refreshed at the start of
    /// FixedUpdate and after every Position call, so queries in Update see the last physics step's
    /// position.
    /// </summary>
    private float x = 0f;
    private float y = 0f;

    /// <summary>
    /// Positive means downward: a jump sets it negative, and the collision step subtracts
    /// realVerticalSpeed from y. realVerticalSpeed is the clamped copy actually applied.
    /// </summary>
    private float verticalSpeed = 0f;
    private float realVerticalSpeed = 0f;
    /// <summary>
    /// -1, 0 or 1 for the horizontal key held this physics step. It is reset at the start of
    /// PlayerPhysics and read by friction, abrupt stop and sprite flipping.
    /// </summary>
    private float horizontalInput = 0f;

    /// <summary>
    /// Climbing ladder type. 0 - Normal. 1 - Lost Valley
    /// </summary>
    private int ladderType;

    /// <summary>
    /// Passed to the IsSolid queries. PlayerStates sets it only while climbing a type 1 ladder.
    /// </summary>
    private bool excludeLadder;

    [Header("Ground/Air Physics")]
    [SerializeField] private float gravity = 0;
    [SerializeField] private float friction = 0;
    [SerializeField] private float airFriction = 0;
    [SerializeField] private float acceleration = 0;
    [SerializeField] private float airAcceleration = 0;
    [SerializeField] private float crouchAcceleration = 0;
    [SerializeField] private float maxHSpeed = 0;
    [SerializeField] private float crouchMaxHSpeed = 0;
    [SerializeField] private float maxUpVSpeed = 0;
    [SerializeField] private float maxDownVSpeed = 0;
    [SerializeField] private float jumpForce = 0;
    [SerializeField] private float jumpRelease = 0;
    [SerializeField] private float abruptStop = 0;
    [SerializeField] private float crouchColliderOffset = -0.3f;
    [SerializeField] private float crouchColliderHeight = 0.9f;

    [Header("Climbing")]
    [SerializeField] private float climbSpeed = 0;
    [SerializeField] private float climbNSLadderMaxHeight = 0f;
    [SerializeField] private float climbNSLadderMaxUpperHeight = 0f;

    [Header("Particles")]
    [SerializeField] private ParticlesSwap smokeParticles = null;
    [SerializeField] private Transform smokeSpawn = null;

    [Header("AssistedMode")]
    [SerializeField] private float assistedFriction = 0;
    [SerializeField] private float assistedAcceleration = 0;
    [SerializeField] private float assistedAirAcceleration = 0;

    private Animator animator;
    private SpriteRenderer spriteRenderer;
    private AlexSoundController soundController;
    private AlexPunchController alexPunchController;
    private Player player;
    private UnityEngine.Rendering.SortingGroup scarfSortingGroup;

    private BoxCollider2D alexCollider = null;
    private float standColliderOffset;
    private float standColliderHeight;
    private bool colliderCrouching;
    /// <summary>
    /// Cleared when Up is held at the top of a type 0 ladder with no ladder found, and set again
    /// when Up is released, so holding Up does not regrab the ladder at once.
    /// </summary>
    private bool canClimb = true;

    /// <summary>
    /// Inspector values captured in Awake so SetAssistedMovement can switch back from the assisted
    /// values.
    /// </summary>
    private float originalFriction;
    private float originalAcceleration;
    private float originalAirAcceleration;

    void Awake()
    {
        originalFriction = friction;
        originalAcceleration = acceleration;
        originalAirAcceleration = airAcceleration;

        // Assisted values apply only when the option is on and classic mode is off.
        SetAssistedMovement(Assets.Scripts.Manager.OptionsManager.AssistedControls && !Assets.Scripts.Manager.Singleton<ModeSwapManager>.Instance.classicMode);

        animator = GetComponentInChildren<Animator>();
        // 0.2 is the normal animation speed; AnimationHandler sets it again each step and drops it
        // to 0 while hanging still on a ladder.
        animator.speed = 0.2f;
    }

    void Start()
    {
        player = ReInput.players.GetPlayer(0);
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        soundController = GetComponent<AlexSoundController>();
        alexPunchController = GetComponent<AlexPunchController>();
        scarfSortingGroup = GetComponentInChildren<Cloth>()?.GetComponent<UnityEngine.Rendering.SortingGroup>();
        alexCollider = GetComponent<BoxCollider2D>();
        // Standing collider values come from the inspector box, so ChangeColliderShape(false)
        // restores exactly these.
        standColliderOffset = alexCollider.offset.y;
        standColliderHeight = alexCollider.size.y;
    }

    void Update()
    {
        UserInputs();
    }

    void FixedUpdate()
    {
        // Order matters: cache the position, then physics and collision, then animation from the
        // new speeds, then ground and climb state, and last the collider shape for the next step.
        UpdatePosition();

        PlayerPhysics();

        AnimationHandler();

        PlayerStates();

        PlayerCollisionMask();
    }

    /// <summary>
    /// Detect user control and affect player
    /// </summary>
    public void UserInputs()
    {
        //Jump Key
        if (OnGround && !OnCrouch && onClimbing == 0 && player.GetButtonDown("Jump"))
        {
            soundController.PlayJump();
            smokeParticles.Spawn(smokeSpawn.position);
            animator.SetTrigger("stretch");
            // Negative means upward. With jumpForce 10 the speed becomes -10, and gravity then
            // pushes it toward positive each step.
            verticalSpeed = -jumpForce;
            // A solid 0.15625 units to either side at take-off locks the sprite's facing for this
            // jump.
            if (CommonFunctions.Solids.IsSolid(x + 0.15625f, y, this.gameObject, excludeLadder) || CommonFunctions.Solids.IsSolid(x - 0.15625f, y, this.gameObject, excludeLadder))
            {
                hasChangedSpriteOnAir = true;
            }
        }

        //Jump Release
        if (verticalSpeed < 0 && player.GetButtonUp("Jump"))
        {
            // Releasing Jump while still rising scales the upward speed; with jumpRelease 0.5, a
            // speed of -8 becomes -4 and the hop is shorter.
            verticalSpeed *= jumpRelease;
        }

        if (OnGround && !alexPunchController.OnPunch && player.GetButtonDown("Punch"))
        {
            HorizontalSpeed = 0;
        }

        CheckStartClimbing();

        #region StopClimb
        //While in a ladder
        if (onClimbing != 0)
        {
            //With normal ladder
            if (ladderType == 0)
            {
                //If left or right move key press
                if (player.GetButton("Movement Left") || player.GetButton("Movement Right"))
                {
                    //And up or down isn't pressed at the same time
                    if (!player.GetButton("Movement Up") && !player.GetButton("Movement Down"))
                    {
                        onClimbing = 0;
                        hasChangedSpriteOnAir = false;
                        // ladderType is 0 in this branch, so the factor is 1 and leaving sets the
                        // full maxHSpeed toward the pressed side; maxHSpeed 6 with Right gives 6.
                        HorizontalSpeed = maxHSpeed * (ladderType == 1 ? 0.5f : 1) * (player.GetButton("Movement Right") ? 1 : -1);
                        spriteRenderer.flipX = Mathf.Sign(HorizontalSpeed) < 0;
                    }
                }
            }

            //If Lost Valley version
            if (ladderType == 1)
            {
                //No solid ladder area in front or on alex
                if (!CommonFunctions.Solids.IsSolidLadder(x, y - 1, this.gameObject) && !CommonFunctions.Solids.IsSolidLadder(x, y, this.gameObject))
                {
                    //Not in a ladder
                    if (!CommonFunctions.Solids.IsSolidLadderArea(x, y, this.gameObject))
                    {
                        onClimbing = 0;
                        hasChangedSpriteOnAir = false;
                    }
                }
                else if (!CommonFunctions.Solids.IsSolidLadder(x, y - 25f / 32, this.gameObject) && !CommonFunctions.Solids.IsSolidLadder(x, y, this.gameObject))
                {
                    //If left or right move key press
                    if (player.GetButton("Movement Left") || player.GetButton("Movement Right"))
                    {
                        //And up or down isn't pressed at the same time
                        if (!player.GetButton("Movement Up") && !player.GetButton("Movement Down"))
                        {
                            onClimbing = 0;
                            hasChangedSpriteOnAir = false;
                            // Here ladderType is 1, so the exit speed is halved; maxHSpeed 6 gives
                            // ±3.
                            HorizontalSpeed = maxHSpeed * (ladderType == 1 ? 0.5f : 1) * (player.GetButton("Movement Right") ? 1 : -1);
                            spriteRenderer.flipX = Mathf.Sign(HorizontalSpeed) < 0;
                        }
                    }
                }
            }
        }
        #endregion

        #region Crouching
        //Crouching conditions
        if (OnGround && onClimbing == 0)
        {
            //If is on Ground and not moving
            if (!isMoving && player.GetButton("Crouch"))
            {
                OnCrouch = true;
            }
            else if (PlayerCanStandUp())
            {
                OnCrouch = false;
            }
        }
        else
        {
            //Detects that can stand up
            if (PlayerCanStandUp())
            {
                OnCrouch = false;
            }
        }
        #endregion

        // The item selector is off while crouched; the null-conditional skips the call when no HUD
        // instance exists.
        HudController.Instance?.ItemSelectorState(!OnCrouch);
    }

    /// <summary>
    /// Detects mechanical player satus
    /// </summary>
    void PlayerStates()
    {
        // The previous value is kept to detect the air-to-ground transition below.
        bool lastOnground = OnGround;

        excludeLadder = false;

        if (onClimbing != 0 && ladderType == 1)
        {
            excludeLadder = true;
        }

        // Grounded means a solid 0.5/16 (1/32) unit below the position.
        OnGround = CommonFunctions.Solids.IsSolid(x, y - (0.5f / 16), this.gameObject, excludeLadder);

        //When lands on the floor
        if (!lastOnground && OnGround)
        {
            soundController.PlayAfterJump();
            animator.SetTrigger("squash");
            smokeParticles.Spawn(smokeSpawn.position);
            soundController.StopJump();
        }

        // isMoving is read by the next Update's crouch check and by PlayerCanStandUp.
        isMoving = player.GetButton("Movement Left") || player.GetButton("Movement Right");
        canMove = true;

        #region Ban functions to move easily
        if (OnCrouch)
        {
            canMove = false;
        }
        if (onClimbing != 0)
        {
            canMove = false;
            // The punch controller is disabled on a ladder and enabled again every step off it.
            AKUtils.AlexPunchController().enabled = false;
            // The scarf sorting order is raised to 10 on a ladder and 0 otherwise, only if Start
            // found a Cloth child with a SortingGroup.
            if (scarfSortingGroup)
            {
                scarfSortingGroup.sortingOrder = 10;
            }
        }
        else
        {
            if (scarfSortingGroup)
            {
                scarfSortingGroup.sortingOrder = 0;
            }
            AKUtils.AlexPunchController().enabled = true;
        }
        #endregion
    }

    /// <summary>
    /// Returns true if alex can stand up from crouch
    /// </summary>
    /// <returns></returns>
    bool PlayerCanStandUp()
    {
        // IsSolid is queried with the standing box in place, then the previous shape is put back,
        // so the check leaves the collider as it was.
        bool lastColliderCrouching = colliderCrouching;

        bool standing = true;

        ChangeColliderShape(false);

        if (CommonFunctions.Solids.IsSolid(x, y, this.gameObject, excludeLadder))
        {
            standing = false;
        }
        if (player.GetButton("Crouch") && isMoving)
        {
            standing = false;
        }

        ChangeColliderShape(lastColliderCrouching);

        return standing;
    }

    void PlayerCollisionMask()
    {
        // The collider shape follows OnCrouch every step, after the state updates.
        if (OnCrouch)
        {
            ChangeColliderShape(true);
            return;
        }
        ChangeColliderShape(false);
    }

    /// <summary>
    /// Change player collider between crouch and stand up
    /// </summary>
    /// <param name="crouch"></param>
    void ChangeColliderShape(bool crouch)
    {
        // Records the applied shape so PlayerCanStandUp can restore it after its test.
        colliderCrouching = crouch;

        if (crouch)
        {
            alexCollider.size = new Vector2(alexCollider.size.x, crouchColliderHeight);
            alexCollider.offset = new Vector2(alexCollider.offset.x, crouchColliderOffset);
        }
        else
        {
            alexCollider.size = new Vector2(alexCollider.size.x, standColliderHeight);
            alexCollider.offset = new Vector2(alexCollider.offset.x, standColliderOffset);
        }
    }

    /// <summary>
    /// Physics and collisions in horizontal and vertical
    /// </summary>
    public void PlayerPhysics()
    {
        // Reset each step. Left is checked before right, so with both held the accelerations
        // cancel and horizontalInput ends at 1.
        horizontalInput = 0;

        #region Walk
        if (canMove)
        {
            if (player.GetButton("Movement Left"))
            {
                if (OnGround)
                {
                    // Ground acceleration pauses during a punch; air acceleration does not.
                    if (alexPunchController.OnPunch == false)
                    {
                        // Example: acceleration 30 with fixedDeltaTime 0.02 adds 0.6 per step.
                        HorizontalSpeed -= acceleration * Time.fixedDeltaTime;
                    }
                }
                else
                {
                    HorizontalSpeed -= airAcceleration * Time.fixedDeltaTime;
                }
                horizontalInput = -1;
            }
            if (player.GetButton("Movement Right"))
            {
                if (OnGround)
                {
                    if (alexPunchController.OnPunch == false)
                    {
                        HorizontalSpeed += acceleration * Time.fixedDeltaTime;
                    }
                }
                else
                {
                    HorizontalSpeed += airAcceleration * Time.fixedDeltaTime;
                }
                horizontalInput = 1;
            }
        }
        #endregion

        #region Crouch Walk
        //Crouch Walking
        if (OnCrouch && !player.GetButton("Crouch"))
        {
            if (!PlayerCanStandUp())
            {
                if (player.GetButton("Movement Left"))
                {
                    if (HorizontalSpeed > -crouchMaxHSpeed)
                    {
                        HorizontalSpeed -= crouchAcceleration * Time.fixedDeltaTime;
                    }
                    horizontalInput = -1;
                }
                if (player.GetButton("Movement Right"))
                {
                    if (HorizontalSpeed < crouchMaxHSpeed)
                    {
                        HorizontalSpeed += crouchAcceleration * Time.fixedDeltaTime;
                    }
                    horizontalInput = 1;
                }
            }
        }
        #endregion

        //Solids Wall. Mask of horizontal movement
        if (CommonFunctions.Solids.IsSolid(x + Mathf.Sign(HorizontalSpeed) / 32, y, this.gameObject, excludeLadder))
        {
            HorizontalSpeed = 0;
        }

        #region While Climb
        //While in a solid ladder after checking climb ladder horizontal movement is cancelled
        if (onClimbing != 0)
        {
            HorizontalSpeed = 0;
            if (player.GetButton("Movement Down"))
            {
                // Descending needs no solid one climb step below and a ladder either there or one
                // unit further down. With climbSpeed 4 and fixedDeltaTime 0.02, it probes 0.08 and
                // 1.08 below.
                bool canDescend = !CommonFunctions.Solids.IsSolid(x, y - climbSpeed * Time.fixedDeltaTime, this.gameObject, excludeLadder)
                    && (CommonFunctions.Solids.IsLadder(x, y - climbSpeed * Time.fixedDeltaTime, this.gameObject) || CommonFunctions.Solids.IsLadder(x, y - 1f - climbSpeed * Time.fixedDeltaTime, this.gameObject));

                if (canDescend)
                {
                    verticalSpeed = climbSpeed;
                    onClimbing = 2;
                }
                else if (ladderType == 0)
                {
                    verticalSpeed = 0;
                    onClimbing = 0;
                    hasChangedSpriteOnAir = false;
                }
            }
            else if (player.GetButton("Movement Up"))
            {
                //Non-Solid
                if (ladderType == 0)
                {
                    // Up on a type 0 ladder continues while a ladder is found
                    // climbNSLadderMaxHeight above or climbNSLadderMaxUpperHeight below. Otherwise
                    // the character leaves the ladder and can't regrab it until Up is released.
                    if (CommonFunctions.Solids.IsLadder(x, y + climbNSLadderMaxHeight, this.gameObject) || CommonFunctions.Solids.IsLadder(x, y - climbNSLadderMaxUpperHeight, this.gameObject))
                    {
                        verticalSpeed = -climbSpeed;
                        onClimbing = 1;
                    }
                    else
                    {
                        onClimbing = 0;
                        canClimb = false;
                    }
                }

                //Solid
                if (ladderType == 1)
                {
                    //If exist ladder on alex position
                    if (CommonFunctions.Solids.IsSolidLadderArea(x, y - 0.05f, this.gameObject))
                    {
                        verticalSpeed = -climbSpeed;
                        onClimbing = 1;
                    }
                    else
                    {
                        onClimbing = 0;
                    }
                }
            }
            else
            {
                //Stops while not moving
                verticalSpeed = 0;
            }
        }
        #endregion

        #region Falling
        //Gravity. It's added if not on ground and not on layer collision
        if (!OnGround && onClimbing == 0)
        {
            // Gravity grows the downward speed, minus 9/200 of the horizontal speed per step, so
            // fast horizontal motion falls more slowly. With gravity 50, fixedDeltaTime 0.02 and
            // speed 5, the change is 1 - 0.225 = +0.775.
            verticalSpeed += gravity * Time.fixedDeltaTime - Mathf.Abs(HorizontalSpeed) * (9f / 200);
        }

        //Slides to stop
        if ((HorizontalSpeed > 0 && horizontalInput < 1) || (HorizontalSpeed < 0 && horizontalInput > -1))
        {
            if (OnGround)
            {
                this.HorizontalSpeed *= 1 / (1 + Time.fixedDeltaTime * friction);
            }
            else
            {
                this.HorizontalSpeed *= 1 / (1 + Time.fixedDeltaTime * airFriction);
            }
        }

        //Abrupt stop when HSpeed is less than "abruptStop"
        if (horizontalInput == 0 && Mathf.Abs(HorizontalSpeed) < abruptStop)
        {
            HorizontalSpeed = 0;
        }

        //HSpeed max detection
        HorizontalSpeed = Mathf.Clamp(HorizontalSpeed, -maxHSpeed, maxHSpeed);

        //VSpeed max detection
        if (verticalSpeed < 0)
        {
            realVerticalSpeed = Mathf.Clamp(verticalSpeed, -maxUpVSpeed, maxUpVSpeed);
        }
        else
        {
            realVerticalSpeed = Mathf.Clamp(verticalSpeed, -maxDownVSpeed, maxDownVSpeed);
        }
        #endregion

        #region Collisions
        //Horizontal collision
        for (int i = 0; i < 10; i++)
        {
            Vector2 lastPosiiton = new Vector2(Mathf.Round(transform.position.x * 32f) / 32, Mathf.Round(transform.position.y * 32f) / 32);
            Position(new Vector2(transform.position.x + HorizontalSpeed * Time.fixedDeltaTime / 10, transform.position.y), false);
            if (CommonFunctions.Solids.IsSolid(x, y, this.gameObject, excludeLadder))
            {
                Position(lastPosiiton, true);
                if (OnGround == false)
                {
                    // Hitting a wall in the air locks the sprite's facing.
                    hasChangedSpriteOnAir = true;
                }
                this.HorizontalSpeed = 0;
                break;
            }
        }

        //Vertical collision
        for (int i = 0; i < 10; i++)
        {
            Vector2 lastPosiiton = new Vector2(Mathf.Round(transform.position.x * 32f) / 32, Mathf.Round(transform.position.y * 32f) / 32);
            Position(new Vector2(transform.position.x, transform.position.y - realVerticalSpeed * Time.fixedDeltaTime / 10), false);
            if (CommonFunctions.Solids.IsSolid(x, y, this.gameObject, excludeLadder))
            {
                Position(lastPosiiton, true);
                // A downward or resting collision frees the sprite flip; a ceiling hit with
                // negative speed does not.
                if (verticalSpeed >= 0)
                {
                    hasChangedSpriteOnAir = false;
                }
                verticalSpeed = 0;
                break;
            }
        }
        #endregion
    }

    /// <summary>
    /// Detects first conditions and manage Animator variables
    /// </summary>
    void AnimationHandler()
    {
        if (onClimbing != 0)
        {
            // On a ladder the animation pauses whenever vertical speed is zero.
            animator.speed = Mathf.Abs(verticalSpeed) > 0 ? 0.2f : 0;
        }
        else
        {
            animator.speed = 0.2f;
        }
        // "onMove" is driven by a speed above 1, not by input.
        animator.SetBool("onMove", Mathf.Abs(HorizontalSpeed) > 1);
        animator.SetBool("onAir", !OnGround);
        animator.SetBool("onCrouch", OnCrouch);
        animator.SetInteger("onClimbing", onClimbing);

        //Sprite flip
        if (OnGround)
        {
            if (!OnCrouch)
            {
                if (horizontalInput != 0)
                {
                    spriteRenderer.flipX = horizontalInput == -1;
                }
            }
            else
            {
                if (player.GetButton("Movement Right"))
                {
                    spriteRenderer.flipX = false;
                }
                else if (player.GetButton("Movement Left"))
                {
                    spriteRenderer.flipX = true;
                }
            }

        }
        else
        {
            // In the air the facing may change only once until the flag is cleared.
            if (!hasChangedSpriteOnAir)
            {
                if (horizontalInput > 0 && spriteRenderer.flipX)
                {
                    spriteRenderer.flipX = false;
                    if (OnGround == false)
                    {
                        hasChangedSpriteOnAir = true;
                    }
                }
                if (horizontalInput < 0 && !spriteRenderer.flipX)
                {
                    spriteRenderer.flipX = true;
                    if (OnGround == false)
                    {
                        hasChangedSpriteOnAir = true;
                    }
                }
            }
        }
    }

    void UpdatePosition()
    {
        x = transform.position.x;
        y = transform.position.y;
    }

    void Position(Vector2 pos, bool round = false)
    {
        if (round == false)
        {
            transform.position = pos;
        }
        else
        {
            Vector2 roundVector = new Vector2(pos.x, pos.y);
            if (CommonFunctions.Solids.IsSolid(roundVector.x, roundVector.y, this.gameObject, excludeLadder))
            {
                transform.position = pos;
            }
            else
            {
                transform.position = roundVector;
            }
        }
        // Every call refreshes x and y so later queries in the same step see the new position.
        UpdatePosition();
    }

    /// <summary>
    /// Start climbing on a ladder
    /// </summary>
    public void CheckStartClimbing()
    {
        // A type 0 climb starts, when canClimb allows, on Up with a ladder at the position, or on
        // Down with a ladder 1/32 below while airborne or one unit below. A solid ladder one unit
        // below on Down starts a type 1 climb, which overrides a type 0 start in the same call.
        if (onClimbing == 0)
        {
            if (canClimb)
            {
                //While in the ladder ou over it
                if ((player.GetButton("Movement Up") && CommonFunctions.Solids.IsLadder(x, y, this.gameObject)) || (player.GetButton("Movement Down") && ((CommonFunctions.Solids.IsLadder(x, y - 0.5f / 16, this.gameObject) && !OnGround) || CommonFunctions.Solids.IsLadder(x, y - 1, this.gameObject))))
                {
                    onClimbing = player.GetButton("Movement Down") ? 2 : 1;
                    //the Alex must be centralized on the ladder
                    Position(new Vector2(Mathf.Floor(transform.position.x / 1) * 1 + 0.5f, transform.position.y));
                    HorizontalSpeed = 0.0f;
                    verticalSpeed = 0.0f;
                    ladderType = 0;
                }
            }

            if (player.GetButton("Movement Down"))
            {
                if (CommonFunctions.Solids.IsSolidLadder(x, y - 1, this.gameObject))
                {
                    //the Alex must be centralized on the ladder
                    onClimbing = 2;
                    Position(new Vector2(Mathf.Floor(transform.position.x / 1) * 1 + 0.5f, transform.position.y));
                    HorizontalSpeed = 0;
                    verticalSpeed = 0;
                    ladderType = 1;
                }
            }
        }

        // Runs even while climbing, so canClimb is restored on any Up release.
        if (player.GetButtonUp("Movement Up"))
        {
            canClimb = true;
        }
    }

    /// <summary>
    /// Puts the character on a type 0 ladder, climbing up, with zero speed and no centering.
    /// </summary>
    public void WaterToLadder()
    {
        onClimbing = 1;
        HorizontalSpeed = 0.0f;
        verticalSpeed = 0.0f;
        ladderType = 0;
    }

    /// <summary>
    /// Resets vertical speed and marks Alex as on ground
    /// </summary>
    public void ResetJump()
    {
        verticalSpeed = 0;
        OnGround = true;
    }

    /// <summary>
    /// Each value takes its assisted version only when assisted is true and classic mode is off;
    /// otherwise it takes the values captured in Awake.
    /// </summary>
    public void SetAssistedMovement(bool assisted)
    {
        friction = (assisted && !Assets.Scripts.Manager.Singleton<ModeSwapManager>.Instance.classicMode) ? assistedFriction : originalFriction;
        acceleration = (assisted && !Assets.Scripts.Manager.Singleton<ModeSwapManager>.Instance.classicMode) ? assistedAcceleration : originalAcceleration;
        airAcceleration = (assisted && !Assets.Scripts.Manager.Singleton<ModeSwapManager>.Instance.classicMode) ? assistedAirAcceleration : originalAirAcceleration;
    }
}
