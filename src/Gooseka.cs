/*
 * Alternates between throwing a series of balls and jumping to the other side. BallsCoroutine
 * waits, then for each prefab in order sets the animator colour and throw trigger, and finally
 * jumps; Update moves the boss along a curve until jumpProgress reaches 2, when AfterJump reverses
 * direction, mirrors the sprite and restarts the balls. The player entering the child detector
 * cancels the ball sequence and jumps at once; the detector is off during the jump. Enabling swaps
 * a ladder for a blocker, and destruction during play plays a win jingle and removes bouncing
 * balls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Gooseka : JankenBoss, IChildOnTriggerEnter2D
{
    [Header("Balls")]
    [SerializeField] private GameObject[] ballsPrefabs;
    [SerializeField] private float ballShotDelay;
    [SerializeField] private Vector2 ballsForce;
    [SerializeField] private Transform ballSpawn;

    [Header("Jump")]
    [SerializeField] private AnimationCurve jumpCurve;
    [SerializeField] private float jumpWidth;
    [SerializeField] private float jumpHeight;
    [SerializeField] private float jumpSpeed;

    [Header("Sound")]
    [SerializeField] private AbstractSoundSwap goosekaTheme;
    [SerializeField] private AbstractSoundSwap winJingle;
    [SerializeField] private AbstractSoundSwap throwSfx;
    [SerializeField] private AbstractSoundSwap jumpSfx;
    [SerializeField] private AbstractSoundSwap afterJumpSfx;

    [Header("Blocker")]
    [SerializeField] private GameObject ladderToDeactivate;
    [SerializeField] private GameObject blockerToActivate;

    private bool jumping;
    private float jumpProgress;
    private Vector3 initialPosition;
    private Animator animator;
    private AudioSource audioSource;
    private GameObject alexDetector;

    private GameObject currentBallPrefab;
    private Vector2 currentBallForce;
    /// <summary>
    /// Starts at -1, so the first throws and jump head toward negative x.
    /// </summary>
    private int currentDirection = -1;

    private bool quittingApp;

    #region Life cycle

    private void Awake()
    {
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        // Requires a ChildCollider among the children; its object is the detector switched off and
        // on around each jump.
        alexDetector = GetComponentInChildren<ChildCollider>().gameObject;
    }

    private void OnEnable()
    {
        AudioManager.Instance.PlayTripleMusic(goosekaTheme);

        if (ladderToDeactivate && blockerToActivate)
        { 
            ladderToDeactivate.SetActive(false);
            blockerToActivate.SetActive(true);
        }
    }

    private void Start()
    {
        animator.SetTrigger("dialogueFinished");
        StartCoroutine(BallsCoroutine());
    }

    private void Update()
    {
        if (jumping)
        {
            jumpProgress += jumpSpeed * Time.deltaTime;
            // Clamping to exactly 2 lets the equality check below end the jump.
            if (jumpProgress > 2)
                jumpProgress = 2;

            // Horizontal offset grows linearly with progress while height follows jumpCurve
            // sampled over 0 to 2; e.g. progress 1 gives half of jumpWidth and jumpCurve at 1
            // times jumpHeight.
            Vector2 translate = new Vector2(jumpProgress / 2 * jumpWidth * currentDirection, jumpCurve.Evaluate(jumpProgress) * jumpHeight);
            transform.position = initialPosition + (Vector3)translate;

            if (jumpProgress == 2)
                AfterJump();
        }
    }

    // AI Detection Listener
    public void OnChildTriggerEnter2D(ChildCollider child, Collider2D collider)
    {
        if (collider.CompareTag("Player") && enabled)
        { 
            StopAllCoroutines();
            Jump();
        }
    }

    private void OnApplicationQuit()
    {
        quittingApp = true;
    }

    private void OnDestroy()
    {
        if (!quittingApp && !Assets.Scripts.Manager.Singleton<Assets.Scripts.Manager.SceneLoader>.Instance.LoadingLevel)
        {
            AudioManager.Instance.PlayOneShotDualMusic(winJingle);
            foreach (DestroyAfterRebounds ball in GameObject.FindObjectsOfType<DestroyAfterRebounds>())
                Destroy(ball.gameObject);
        }
    }

    #endregion

    #region Ball Attack

    private IEnumerator BallsCoroutine()
    {
        currentBallForce = ballsForce;
        // The horizontal sign comes from currentDirection, which is why OnValidate keeps
        // ballsForce non-negative.
        currentBallForce.x *= currentDirection;
        // Clearing the flag stops Update's jump movement while the new sequence runs.
        jumping = false;
        yield return new WaitForSeconds(ballShotDelay);

        for (int i = 0; i < ballsPrefabs.Length; i++)
        {
            currentBallPrefab = ballsPrefabs[i];
            animator.SetInteger("ballColor", i);
            animator.SetTrigger("throw");
            AKUtils.PlaySoundIfNotNull(audioSource, throwSfx);
            yield return new WaitForSeconds(ballShotDelay);
        }

        Jump();
    }

    #endregion

    #region Jump

    private void Jump()
    {
        initialPosition = transform.position;
        jumpProgress = 0;
        jumping = true;
        AKUtils.PlaySoundIfNotNull(audioSource, jumpSfx);
        animator.SetBool("jump", true);
        alexDetector.SetActive(false);
    }

    private void AfterJump()
    {
        currentDirection *= -1;
        StartCoroutine(BallsCoroutine());
        transform.localScale = AKUtils.FlipSizeX(transform.localScale);
        AKUtils.PlaySoundIfNotNull(audioSource, afterJumpSfx);
        animator.SetBool("jump", false);
        alexDetector.SetActive(true);
    }

    public void ThrowBall()
    {
        if (currentBallPrefab == null)
            currentBallPrefab = ballsPrefabs[0];

        if (Instantiate(currentBallPrefab, ballSpawn.position, Quaternion.identity).TryGetComponent<Rigidbody2D>(out Rigidbody2D rb))
            rb.AddForce(currentBallForce, ForceMode2D.Impulse);
    }

    #endregion

    private void OnValidate()
    {
        if (ballsForce.x < 0)
            ballsForce.x = 0;
        if (ballsForce.y < 0)
            ballsForce.y = 0;
    }
}
