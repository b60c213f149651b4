/*
 * Once the unit has become visible, two timed coroutines alternate the animator's throw flag on
 * and off, each starting the other. Disabling the unit or its becoming invisible stops the cycle.
 * Fire spawns a projectile and aims it, either horizontally or at the hero. Update turns the unit
 * toward the hero but holds its facing while the throw flag is set. ModeSwapManager.RetroMode
 * chooses the spawn point and whether facing changes at all.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Manager;

public class Thrower : MonoBehaviour
{
    [SerializeField]
    private GameObject projectilePrefab;

    [SerializeField]
    private Transform projectileSpawnRetro;

    [SerializeField]
    private Transform projectileSpawnRemake;

    [SerializeField]
    private float projectileSpeed;

    [SerializeField]
    [Tooltip("Defines how much time the monkey keeps his arm down after a throw")]
    private float throwTime;

    [SerializeField]
    [Tooltip("Defines how much time the monkey keeps his arm up ready to throw")]
    private float readyTime;

    [SerializeField]
    private AbstractSoundSwap throwSound;

    // usefull for monkey
    [SerializeField]
    private bool flipInRetroMode;

    [SerializeField]
    // Only for Parple, horizontal itens
    private bool horizontalThrow;

    [SerializeField]
    private bool beginThrowing = true;

    // Tells if unit is flipped when Alex is to the
    // right of the unit
    [SerializeField]
    private bool flipByAlexPosition = true;

    // Some units don't start throwing unless
    // they are visible
    [SerializeField]
    private bool waitToGetEnabled;

    private Animator animator;

    private Vector3 defaultScale;
    private Vector3 flippedScale;
    private AudioSource audioSource;

    private bool visible;

    private void Awake()
    {
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
    }

    private void OnEnable()
    {
        if (visible)
        {
            if (beginThrowing)
            {
                StartCoroutine(ThrowCoroutine());
            }
            else
            {
                StartCoroutine(ReadyCoroutine());
            }
        }
    }

    void Start()
    {
        defaultScale = transform.localScale;
        flippedScale = defaultScale;
        flippedScale.x *= -1;
    }

    private void Update()
    {
        if (flipByAlexPosition)
        {
            // Retro mode without flipInRetroMode always uses the default scale. Otherwise, with no
            // throw under way, a hero to the right gives the default scale and one to the left the
            // flipped scale; an equal x or a set throw flag keeps the current scale.
            if (
                (ModeSwapManager.RetroMode && !flipInRetroMode) ||
                (!animator.GetBool("throw") && AKUtils.Alex().transform.position.x > transform.position.x))
            {
                transform.localScale = defaultScale;
            }
            else if (
                !animator.GetBool("throw") &&
                AKUtils.Alex().transform.position.x < transform.position.x)
            {
                transform.localScale = flippedScale;
            }
        }
    }

    private void OnBecameVisible()
    {
        visible = true;
        // With waitToGetEnabled, becoming visible only records visibility; the cycle then starts
        // from OnEnable the next time the component is enabled.
        if (!waitToGetEnabled)
        {
            if (beginThrowing)
            {
                StartCoroutine(ThrowCoroutine());
            }
            else
            {
                StartCoroutine(ReadyCoroutine());
            }
        }
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    private void OnBecameInvisible()
    {
        StopAllCoroutines();
    }

    private IEnumerator ThrowCoroutine()
    {
        animator.SetBool("throw", true);
        yield return new WaitForSeconds(throwTime);
        // Each coroutine starts the other before it ends, so the cycle keeps going until
        // StopAllCoroutines runs.
        StartCoroutine(ReadyCoroutine());
    }

    private IEnumerator ReadyCoroutine()
    {
        animator.SetBool("throw", false);
        yield return new WaitForSeconds(readyTime);
        StartCoroutine(ThrowCoroutine());
    }

    public void Fire()
    {
        // Fire does nothing before the unit has first become visible.
        if (visible)
        {
            AKUtils.PlaySoundIfNotNull(audioSource, throwSound);

            GameObject projectile = Instantiate(projectilePrefab, ProjectileSpawn(), Quaternion.identity);
            // The velocity is set only when the prefab has a Rigidbody2D; otherwise no velocity is
            // given here.
            if (projectile.TryGetComponent(out Rigidbody2D rigidbody))
            {
                rigidbody.velocity = ProjectileDirection() * projectileSpeed;
            }
        }
    }

    private Vector3 ProjectileDirection()
    {
        Vector3 direction;
        if (horizontalThrow)
        {
            // A horizontal throw points from the unit's centre toward the spawn point with y
            // dropped, so a spawn at (2, 1) relative to the unit gives direction (1, 0).
            direction = ProjectileSpawn() - transform.position;
            direction.y = 0;
        }
        else
        {
            // Otherwise the projectile aims from the spawn point straight at the hero's current
            // position.
            direction = AKUtils.Alex().transform.position - ProjectileSpawn();
        }
        return direction.normalized;
    }

    private Vector3 ProjectileSpawn()
    {
        return ModeSwapManager.RetroMode ?
            projectileSpawnRetro.position :
            projectileSpawnRemake.position;
    }
}
