/*
 * Handles the punch. On a Punch press, when not crouched, not paused and no punch is running, it
 * plays a sound and an alternating animation variant. It then activates the hitbox on the side the
 * sprite faces and at once calls HandleCollision on each ICollisionHandler of up to 10 overlapping
 * colliders in the punchable layers. With the wave enabled and PowerBracelet set, it also spawns a
 * wave projectile. A coroutine hides both hitboxes and allows punching again after punchDuration.
 */
using UnityEngine;
using System.Collections;
using Rewired;
using System.Collections.Generic;

public class AlexPunchController : MonoBehaviour
{
    public bool OnPunch { get; private set; } = false;
    public bool PowerBracelet { get; set; } = false;


    /// <summary>
    /// Alternates each punch: the first sends variant 1 to the animator, the next 2.
    /// </summary>
    private int punchVariant = 1;
    [SerializeField] private GameObject punchLeft = null;
    [SerializeField] private GameObject punchRight = null;
    [SerializeField] private float punchDuration = 0;

    [Header("Wave Power")]
    [SerializeField] private GameObject wavePrefab = null;
    [SerializeField] private ParticlesSwap waveParticles = null;
    [SerializeField] private Transform waveSpawnLeft = null;
    [SerializeField] private Transform waveSpawnRight = null;
    [SerializeField] private bool canUseWave;

    [SerializeField] private LayerMask punchableLayers;

    private SpriteRenderer spriteRenderer;

    bool canPunch;

    private AlexSoundController soundController;
    private AlexMovementController movementController;
    private GameObject waveInstance;
    private Player player;
    private Animator animator;
    Collider2D leftPunchCollider;
    Collider2D rightPunchCollider;

    ContactFilter2D contactFilter;

    void Start()
    {
        player = ReInput.players.GetPlayer(0);
        spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        animator = GetComponentInChildren<Animator>();
        soundController = GetComponentInChildren<AlexSoundController>();
        movementController = GetComponent<AlexMovementController>();

        leftPunchCollider = punchLeft.GetComponent<Collider2D>();
        rightPunchCollider = punchRight.GetComponent<Collider2D>();

        punchLeft.SetActive(false);
        punchRight.SetActive(false);
        canPunch = true;

        // The overlap is limited to punchableLayers and includes trigger colliders.
        contactFilter.layerMask = punchableLayers;
        contactFilter.useTriggers = true;
    }

    void Update()
    {
        // A missing movement controller counts as not crouched.
        if (!movementController || !movementController.OnCrouch)
        {
            if (canPunch && player.GetButtonDown("Punch"))
            {
                // Presses are ignored while time is stopped.
                if (Time.timeScale > 0)
                {
                    Punch();
                }
            }
        }
    }

    void Punch()
    {
        OnPunch = true;
        soundController.PlayPunch();
        animator.SetBool("onPunch", true);
        animator.SetInteger("punchVariant", punchVariant);
        punchVariant = punchVariant == 1 ? 2 : 1;

        // A flipped sprite faces left.
        if (spriteRenderer.flipX)
        {
            punchLeft.SetActive(true);
            CallColliders(leftPunchCollider);
        }
        else
        {
            punchRight.SetActive(true);
            CallColliders(rightPunchCollider);
        }

        if (canUseWave)
        {
            if (PowerBracelet)
            {
                // Unity's == null is true for a destroyed object, so a new wave spawns only once
                // the previous one is gone.
                if (waveInstance == null)
                {
                    Wave();
                }
            }
        }
        canPunch = false;
        StartCoroutine(DisablePunchCoroutine());
    }

    IEnumerator DisablePunchCoroutine()
    {
        OnPunch = false;
        // Waits punchDuration; then EnablePunch hides the hitboxes and clears the animator flag.
        yield return new WaitForSeconds(punchDuration);
        EnablePunch();


    }

    void EnablePunch()
    {
        animator.SetBool("onPunch", false);
        punchLeft.SetActive(false);
        punchRight.SetActive(false);
        canPunch = true;
    }

    void Wave()
    {
        if (spriteRenderer.flipX)
        {
            waveParticles.Spawn(waveSpawnLeft.position);
            waveInstance = Instantiate(wavePrefab, waveSpawnLeft.position, new Quaternion());
            waveInstance.GetComponent<PunchWave>().SetDirection(HorizontalDirection.Left);
        }
        else
        {
            waveParticles.Spawn(waveSpawnRight.position);
            waveInstance = Instantiate(wavePrefab, waveSpawnRight.position, new Quaternion());
            waveInstance.GetComponent<PunchWave>().SetDirection(HorizontalDirection.Right);
        }
    }

    private void CallColliders(Collider2D collider)
    {
        // Overlaps beyond 10 are dropped, and unused slots stay null and are skipped.
        Collider2D[] results = new Collider2D[10];
        collider.OverlapCollider(contactFilter, results);

        foreach (Collider2D hit in results)
        {
            if (hit != null)
            {
                // Every handler component on a hit object receives the punching collider.
                ICollisionHandler[] handlers = hit.GetComponents<ICollisionHandler>();
                if (handlers != null)
                {
                    foreach (ICollisionHandler handler in handlers)
                        handler.HandleCollision(collider);
                }
            }
        }
    }
}
