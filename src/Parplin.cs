/*
 * Boss that hops back and forth across an arena. Start begins a jump sequence, and Update moves it
 * along jumpCurve while jumping, with each two units of jumpProgress making one hop. Touching a
 * "Boss Boundary" caps progress at an even value so the sequence ends on a landing. Reaching the
 * cap calls StopJumping, which mirrors the boss, reverses direction, spawns cloud minions at every
 * spawn but one random gap, and schedules the next sequence after a delay that shrinks as life
 * drops. Update also makes every cloud strike once all of them report ready. When destroyed
 * outside of quitting or level loading, it plays a win jingle and destroys all enemies.
 */
using System.Collections;
using UnityEngine;
using Assets.Scripts.Manager;

public class Parplin : JankenBoss
{
    private const int DIRECTION_LEFT = -1;

    [Header("Jump")]
    [SerializeField] private AnimationCurve jumpCurve;
    [SerializeField] private float jumpHeight;
    [SerializeField] private float firstJumpsWidth;
    [SerializeField] private float jumpWidth;
    [SerializeField] private float jumpSpeed;
    [SerializeField] private bool ignoreFirstBoundary;
    [SerializeField] private float minDelay;
    [SerializeField] private float maxDelay;

    [Header("Minions")]
    [SerializeField] private GameObject minionPrefab;
    [SerializeField] private float instantiationDelay;
    [SerializeField] private Transform[] minionSpawns;

    [Header("Sounds")]
    [SerializeField] private AbstractSoundSwap parplinTheme;
    [SerializeField] private AbstractSoundSwap winJingle;
    [SerializeField] private AbstractSoundSwap jumpSfx;
    [SerializeField] private AbstractSoundSwap afterJumpSfx;
    [SerializeField] private AbstractSoundSwap commandSfx;

    private Animator animator;
    private Killable killable;
    private AudioSource audioSource;

    private Vector3 initialPosition;
    private bool jumping;
    private float jumpProgress;
    /// <summary>
    /// Zero means no cap yet; Jump clamps and stops only when this is non-zero.
    /// </summary>
    private int maxJumpProgress;
    private int currentDirection = DIRECTION_LEFT;
    private bool firstBoundaryCollision = true;
    private bool shake;
    private bool quittingApp;
    private bool firstJumpsDone;
    private float currentJumpWidth;
    private int maxLife;
    private readonly System.Collections.Generic.List<GameObject> currentMinions = new();
    private System.Collections.Generic.List<ThunderCloudParplin> clouds = new System.Collections.Generic.List<ThunderCloudParplin>();

    private void Awake()
    {
        animator = GetComponent<Animator>();
        killable = GetComponent<Killable>();
        audioSource = GetComponent<AudioSource>();
        // Captured before any damage, so JumpDelay can scale by the share of life left.
        maxLife = killable.life;
    }

    private void OnEnable()
    {
        // The theme restarts on every enable.
        AudioManager.Instance.PlayTripleMusic(parplinTheme);
    }

    private void Start()
    {
        StartJumping();
    }

    private void Update()
    {
        if (jumping) Jump();
        if (CloudsStopped()) CloudsStrike();
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if(jumping && collider.CompareTag("Boss Boundary"))
        {
            // With ignoreFirstBoundary set, the first boundary contact in the boss's lifetime is
            // skipped once and never again.
            if(firstBoundaryCollision && ignoreFirstBoundary)
            {
                firstBoundaryCollision = false;
                return;
            }
            firstJumpsDone = true;
            // Rounding up to an even number finishes the current hop; e.g. progress 3.4 caps at 4,
            // and 4.2 goes to 5 and then to 6.
            maxJumpProgress = Mathf.CeilToInt(jumpProgress);
            if (maxJumpProgress % 2 != 0) maxJumpProgress++;
        }
    }

    private void StartJumping()
    {
        // Each sequence is measured from wherever the previous one landed.
        initialPosition = transform.position;
        // The narrower or wider first width applies until a boundary has been reached.
        currentJumpWidth = firstJumpsDone? jumpWidth : firstJumpsWidth;
        jumping = true;
        // Starting with shake set keeps the first takeoff from shaking the camera.
        shake = true;
        animator.SetBool("command", false);
        animator.ResetTrigger("fall");
        animator.SetTrigger("jump");
    }

    private IEnumerator DelayedJump()
    {
        yield return new WaitForSeconds(JumpDelay());
        StartJumping();
    }

    private void Jump()
    {
        if (jumping)
        {
            jumpProgress += jumpSpeed * Time.deltaTime;
            // Clamping puts progress exactly on the cap, so the equality check below can end the
            // sequence.
            if (maxJumpProgress != 0 && jumpProgress > maxJumpProgress) jumpProgress = maxJumpProgress;
            // x moves half currentJumpWidth per unit of progress; e.g. width 3 at progress 2 gives
            // 3 units in currentDirection, and y is the curve value times jumpHeight.
            Vector3 progressVector = new Vector2(jumpProgress / 2 * currentJumpWidth * currentDirection, jumpCurve.Evaluate(jumpProgress) * jumpHeight);
            transform.position = initialPosition + progressVector;
            if (maxJumpProgress != 0 && jumpProgress == maxJumpProgress) StopJumping();
            else JumpEffects();
        }
    }

    private void JumpEffects()
    {
        // A remainder above 1 is the falling half of a hop.
        if (jumpProgress % 2 > 1)
        {
            animator.ResetTrigger("jump");
            animator.SetTrigger("fall");
        }
        else
        {
            animator.ResetTrigger("fall");
            animator.SetTrigger("jump");
        }

        // Shake is re-armed past 1.5 of each hop and fires once in the first half-unit of the next
        // one, along with the after-jump sound.
        if (jumpProgress % 2 < 0.5 && !shake)
        {
            AKUtils.PlaySoundIfNotNull(audioSource, afterJumpSfx);
            CameraShake.Instance.Shake();
            shake = true;
        }

        if (jumpProgress % 2 > 1.5f)
        {
            shake = false;
        }
    }

    private void StopJumping()
    {
        jumping = false;
        jumpProgress = 0;
        maxJumpProgress = 0;
        animator.SetTrigger("land");
        // The mirror and the reversed direction make the next sequence head back the other way.
        transform.localScale = AKUtils.FlipSizeX(transform.localScale);
        currentDirection *= -1;
        CommandMinions();
        StartCoroutine(DelayedJump());
    }

    private void CommandMinions()
    {
        StartCoroutine(InstantiateMinions());
        animator.SetTrigger("command");
    }

    private IEnumerator InstantiateMinions()
    {
        // Random.Range with int bounds excludes the maximum, so the gap is a valid spawn index.
        int gap = Random.Range(0, minionSpawns.Length);
        // Only the newest wave of clouds is considered by CloudsStopped and CloudsStrike.
        clouds.Clear();
        for(int i = 0; i < minionSpawns.Length; i++)
        {
            if (i != gap)
            {

                GameObject minion = Instantiate(minionPrefab);
                currentMinions.Add(minion);
                if(minion.TryGetComponent<ThunderCloudParplin>(out ThunderCloudParplin cloud))
                {
                    cloud.MoveToTarget(minionSpawns[i].position, currentDirection);
                    clouds.Add(cloud);
                }
                // The wait follows each spawned minion only, so the gap adds no delay.
                yield return new WaitForSeconds(instantiationDelay);
            }
        }
    }

    private float JumpDelay()
    {
        // E.g. minDelay 1, maxDelay 3 and life 5 of 10 give 2 seconds; the float cast avoids
        // integer division.
        return Mathf.Lerp(minDelay, maxDelay, (float)killable.life / maxLife);
    }

    public void PlayJump()
    {
        AKUtils.PlaySoundIfNotNull(audioSource, jumpSfx);
    }

    public void PlayCommand()
    {
        AKUtils.PlaySoundIfNotNull(audioSource, commandSfx);
    }

    private void OnApplicationQuit()
    {
        quittingApp = true;
    }

    private void OnDestroy()
    {
        // Destruction caused by quitting or by a level load skips the jingle and the enemy
        // cleanup.
        if (!quittingApp && !SceneLoader.Instance.LoadingLevel)
        {
            AudioManager.Instance.PlayOneShotDualMusic(winJingle);
            AKUtils.DestroyAllEnemies();
        }
        StopAllCoroutines();
    }

    private bool CloudsStopped()
    {
        // An empty list counts as not stopped, and the loop stops at the first cloud that is not
        // ready.
        bool stopped = clouds.Count > 0;
        for (int i = 0; i < clouds.Count && stopped; i++)
        {
            stopped = clouds[i].ReadyToStrike();
        }
        return stopped;
    }

    private void CloudsStrike()
    {
        foreach (ThunderCloudParplin cloudParplin in clouds)
        {
            cloudParplin.Strike();
        }
    }
}
