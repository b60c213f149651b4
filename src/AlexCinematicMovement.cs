/*
 * Moves the player character to a point for scripted scenes. MoveToPosition disables whichever
 * control component is present, then sets an animation and a constant velocity toward the target.
 * FixedUpdate then steps the object until it stops getting closer. On arrival it snaps to the
 * target, sets the facing and the after-movement animation, reopens the pause menu in classic mode
 * and invokes the callback. MoveToPosition reads the sprite renderer found in Start, so it has to
 * be called after Start has run.
 */
using System;
using Assets.Scripts.Manager;
using UnityEngine;

public class AlexCinematicMovement : MonoBehaviour
{
    [SerializeField]
    private float speed;

    private SpriteRenderer spriteRenderer;
    private Animator animator;
    private Vector3 velocity;
    private Vector3? target;
    private Action callback;
    private CinematicMovementType afterMovementAnimation;
    private HorizontalDirection targetDirection;
    private Vector3 previousPosition;
    private bool originalFlipX;

    private void Start()
    {
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        animator = GetComponentInChildren<Animator>();
    }

    private void FixedUpdate()
    {
        if (target != null)
        {
            Move();
            CheckMovementFinished();
        }
    }

    public void MoveToPosition(Vector3 position, CinematicMovementType movementType, Action callback,
        HorizontalDirection targetDirection = HorizontalDirection.None, CinematicMovementType afterMovementAnimation = CinematicMovementType.Idle)
    {
        // Kept so that a move with no target direction can restore the facing it started with.
        originalFlipX = spriteRenderer.flipX;

        // Only the first control component found is stopped and has its motion zeroed, checked in
        // the order walking, swimming, then flight; the punch controller is checked separately.
        if (AKUtils.AlexMovementController())
        {
            AKUtils.AlexMovementController().enabled = false;
            AKUtils.AlexMovementController().HorizontalSpeed = 0;
        }
        else if (AKUtils.AlexSwimController())
        {
            AKUtils.AlexSwimController().enabled = false;
            AKUtils.AlexSwimController().Rigidbody2D.velocity = Vector2.zero;
        }
        else if (AKUtils.AlexCaneOfFlightMovement())
        {
            AKUtils.AlexCaneOfFlightMovement().enabled = false;
            AKUtils.AlexCaneOfFlightMovement().ResetVelocity();
        }

        if (AKUtils.AlexPunchController())
        {
            AKUtils.AlexPunchController().enabled = false;
        }

        HudController.Instance?.ItemSelectorState(false);
        // In classic mode the pause menu stays closed until CheckMovementFinished reopens it on
        // arrival.
        if (Singleton<ModeSwapManager>.Instance.classicMode)
        {
            Singleton<PauseManager>.Instance.PauseMenuAvailable = false;
        }

        target = position;
        this.targetDirection = targetDirection;
        SetAnimation(movementType);
        this.callback = callback;
        this.afterMovementAnimation = afterMovementAnimation;
        ChangeVelocity();
    }

    private void ChangeVelocity()
    {
        // Direction is computed once, so the path is a straight line at constant speed. A target
        // equal to the current position gives zero velocity, and the move finishes on the first
        // physics step.
        velocity = (target.Value - transform.position).normalized * speed;
        if (targetDirection != HorizontalDirection.None)
        {
            spriteRenderer.flipX = velocity.x < 0;
        }
    }

    private void Move()
    {
        previousPosition = transform.position;
        // Inside FixedUpdate, Time.deltaTime returns the fixed timestep, so each step moves speed
        // times that interval. The previous position is recorded so CheckMovementFinished can
        // compare distances.
        transform.position += velocity * Time.deltaTime;
    }

    private void CheckMovementFinished()
    {
        var previousDistance = Vector3.Distance(previousPosition, target.Value);
        var currentDistance = Vector3.Distance(transform.position, target.Value);

        // Arrival is detected when a step fails to reduce the distance. At 0.2 before the target
        // with 0.3 per step, the first step ends 0.1 past (closer, so it continues), and the
        // second ends 0.4 past, which triggers the snap.
        if (previousDistance <= currentDistance)
        {
            // Converting through Vector2 sets z to 0.
            transform.position = new Vector2(target.Value.x, target.Value.y);
            velocity = Vector3.zero;
            target = null;

            if (targetDirection == HorizontalDirection.None)
            {
                spriteRenderer.flipX = originalFlipX;
            }
            else
            {
                spriteRenderer.flipX = targetDirection == HorizontalDirection.Left;
            }

            SetAnimation(afterMovementAnimation);
            if (Singleton<ModeSwapManager>.Instance.classicMode)
            {
                Singleton<PauseManager>.Instance.PauseMenuAvailable = true;
            }
            // The callback runs last, after all movement state is cleared, so it can start another
            // MoveToPosition.
            callback?.Invoke();
        }
    }

    private void SetAnimation(CinematicMovementType type)
    {
        // Values other than Walk, Idle and Jump leave the animator unchanged.
        switch (type)
        {
            case CinematicMovementType.Walk:
                WalkAnimation();
                break;
            case CinematicMovementType.Idle:
                IdleAnimation();
                break;
            case CinematicMovementType.Jump:
                JumpAnimation();
                break;
        }
    }

    private void IdleAnimation()
    {
        animator.SetBool("onAir", false);
        animator.SetBool("onCrouch", false);
        animator.SetBool("onPunch", false);
        animator.SetInteger("onClimbing", 0);
        animator.SetBool("onFreeze", false);
        animator.SetBool("onMove", false);
    }

    private void WalkAnimation()
    {
        animator.SetBool("onAir", false);
        animator.SetBool("onCrouch", false);
        animator.SetBool("onPunch", false);
        animator.SetInteger("onClimbing", 0);
        animator.SetBool("onFreeze", false);
        animator.SetBool("onMove", true);
        animator.SetBool("squash", false);
        animator.SetBool("stretch", false);
        animator.SetTrigger("resetSquashAndStretch");
        // The swimming or flying hero has no walking controller, so no jump to reset.
        if (AKUtils.AlexMovementController())
        {
            AKUtils.AlexMovementController().ResetJump();
        }
    }

    private void JumpAnimation()
    {
        animator.SetBool("onAir", true);
        animator.SetBool("onCrouch", false);
        animator.SetBool("onPunch", false);
        animator.SetInteger("onClimbing", 0);
        animator.SetBool("onFreeze", false);
        animator.SetBool("onMove", false);
    }
}
