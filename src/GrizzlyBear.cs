/*
 * Cycles a boss through three timed phases, each coroutine starting the next: walking toward Alex
 * with Killable off and MortalDanger on, a sword-up pause with the two swapped, and an attack with
 * them swapped back. Each phase sets the acceleration and top speed that FixedUpdate uses to steer
 * toward Alex's side; walking speeds up to topSpeed while the other phases brake to zero. When
 * Killable's life drops, FixedUpdate pushes the bear away from Alex instead of steering. Once Alex
 * is dead all phases stop and the bear idles; destruction during play makes funkyMonkey explode.
 */
using System.Collections;
using UnityEngine;

public class GrizzlyBear : MonoBehaviour
{
    [Header("AI")]
    [SerializeField] private float acceleration;
    [SerializeField] private float topSpeed;
    [Tooltip("How much time is Grizzly Bear moving towards Alex")]
    [SerializeField] private float movingTime;
    [Tooltip("How much time is Grizzly stopped and vulnerable")]
    [SerializeField] private float swordUpTime;
    [Tooltip("How much time it takes Grizzly to attack")]
    [SerializeField] private float attackTime;
    [SerializeField] private float pushback;
    [SerializeField] private Collider2D swordUpCollider;
    [SerializeField] private Collider2D swordDownCollider;

    [Header("SFX")]
    [SerializeField] private AbstractSoundSwap swordUpSound;
    [SerializeField] private AbstractSoundSwap swordDownSound;

    [SerializeField] private Killable funkyMonkey;

    private float currentAcceleration;
    private float currentSpeed;
    private float currentTopSpeed;

    private Rigidbody2D rb;
    private MortalDanger mortalDanger;
    private Killable killable;
    private Animator animator;
    private AudioSource audioSource;
    private int lastLifeCheck;
    private bool appQuitting;

    #region Life cycle

    private void Awake()
    {
        rb = GetComponent<Rigidbody2D>();
        mortalDanger = GetComponentInChildren<MortalDanger>();
        killable = GetComponentInChildren<Killable>();
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        // Baseline life for detecting hits in FixedUpdate.
        lastLifeCheck = killable.life;
    }

    private void Start()
    {
        StartCoroutine(MovingCoroutine());
    }

    private void FixedUpdate()
    {
        if (GameController.Instance.DeadAlex)
        {
            // Stopping coroutines ends the phase cycle; nothing here restarts it.
            StopAllCoroutines();
            animator.SetTrigger("idle");
            rb.velocity = Vector2.zero;
            return;
        }

        // Each step handles one point of lost life, so a two-point drop gives two pushbacks on
        // consecutive steps.
        if (killable.life < lastLifeCheck)
            Pushback();
        else
            UpdateSpeed();
    }

    private void OnApplicationQuit()
    {
        appQuitting = true;
    }

    private void OnDestroy()
    {
        if (!Assets.Scripts.Manager.Singleton<Assets.Scripts.Manager.SceneLoader>.Instance.LoadingLevel && !appQuitting)
            funkyMonkey.Explode();
        StopAllCoroutines();
    }

    #endregion

    #region Sword Attack

    private IEnumerator MovingCoroutine()
    {
        currentAcceleration = acceleration;
        currentTopSpeed = topSpeed;
        killable.enabled = false;
        mortalDanger.enabled = true;
        animator.SetTrigger("walk");
        swordUpCollider.enabled = false;
        swordDownCollider.enabled = false;

        yield return new WaitForSeconds(movingTime);

        StartCoroutine(SwordUpCoroutine());
    }

    private IEnumerator SwordUpCoroutine()
    {
        // Negative acceleration with top speed 0 brakes the bear from either direction, relying on
        // the clamp in UpdateSpeed.
        currentAcceleration = -acceleration;
        currentTopSpeed = 0;
        killable.enabled = true;
        mortalDanger.enabled = false;
        animator.SetTrigger("sword_up");
        swordUpCollider.enabled = true;
        swordDownCollider.enabled = false;
        AKUtils.PlaySoundIfNotNull(audioSource, swordUpSound);

        yield return new WaitForSeconds(swordUpTime);

        StartCoroutine(AttackCoroutine());
    }

    private IEnumerator AttackCoroutine()
    {
        currentAcceleration = -acceleration;
        currentTopSpeed = 0f;
        killable.enabled = false;
        mortalDanger.enabled = true;
        animator.SetTrigger("attack");
        swordUpCollider.enabled = false;
        swordDownCollider.enabled = true;
        AKUtils.PlaySoundIfNotNull(audioSource, swordDownSound);

        yield return new WaitForSeconds(attackTime);

        StartCoroutine(MovingCoroutine());
    }

    #endregion

    #region Movement

    private void UpdateSpeed()
    {
        float acceleration;
        float targetSpeed;

        // Both branches mirror the values: with Alex to the right, walking accelerates toward
        // +topSpeed; to the left, toward -topSpeed.
        if (AKUtils.Alex().transform.position.x > transform.position.x)
        {
            acceleration = currentAcceleration;
            targetSpeed = currentTopSpeed;
            transform.localScale = AKUtils.FlipSizeX(transform.localScale);
        }
        else
        {
            acceleration = -currentAcceleration;
            targetSpeed = -currentTopSpeed;
            transform.localScale = AKUtils.FlipSizeX(transform.localScale, true);
        }

        UpdateSpeed(acceleration, targetSpeed);
    }

    private void UpdateSpeed(float acceleration, float targetSpeed)
    {
        // The change per step is acceleration times fixedDeltaTime; e.g. acceleration 10 at 0.02 s
        // adds 0.2.
        currentSpeed += acceleration * Time.fixedDeltaTime;

        // The clamp follows the acceleration sign: e.g. braking from speed 3 with Alex to the
        // right uses a negative acceleration and target 0, so speed falls each step until it is
        // held at 0.
        if (acceleration > 0 && currentSpeed > targetSpeed)
            currentSpeed = targetSpeed;
        else if (acceleration < 0 && currentSpeed < targetSpeed)
            currentSpeed = targetSpeed;

        rb.velocity = new Vector2(currentSpeed, 0f);
    }

    #endregion

    private void Pushback()
    {
        // Displacement points away from Alex along x.
        float displacement = AKUtils.Alex().transform.position.x < transform.position.x ? pushback : -pushback;
        transform.Translate(displacement, 0, 0);
        lastLifeCheck--;
    }
}
