/*
 * Runs a boss loop through coroutines and animator parameters. On start it throws a tantrum that
 * shakes the camera and drops numberOfRocks rocks at random x between two markers, then fires the
 * powerball_go trigger. A powerball that touches the boss is destroyed and fires powerball_come.
 * When the player enters a child trigger, running coroutines stop and the teleport animation
 * starts; its Teleport event alternates the boss between two x positions, mirrors its sprite and
 * flips the sign of the powerball's speed and accelerations. On destruction during play it plays a
 * win jingle, ends the shaking and clears remaining rocks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

public class Chokkina : JankenBoss, IChildOnTriggerEnter2D
{
    [Header("Rocks")]
    [SerializeField] private GameObject rockPrefab;
    [SerializeField] private int numberOfRocks;
    [SerializeField] private Transform minRockSpawn;
    [SerializeField] private Transform maxRockSpawn;
    [SerializeField] private float rockSpawnFirstDelay;
    [SerializeField] private float rockSpawnDelay;

    [Header("Powerball")]
    [SerializeField] private GameObject powerballPrefab;
    [SerializeField] private Transform powerballSpawn;
    [SerializeField] private float powerballInitialSpeed;
    [SerializeField] [FormerlySerializedAs("powerballInitialAcceleration")] private float powerballForwardAcceleration;
    [SerializeField] private float powerballBackwardsAcceleration;

    [Header("Teleport")]
    [SerializeField] private float teleportDistance;

    [Header("Sound")]
    [SerializeField] private AbstractSoundSwap chokkinaTheme;
    [SerializeField] private AbstractSoundSwap winJingle;
    [SerializeField] private AbstractSoundSwap tantrumSfx;
    [SerializeField] private AbstractSoundSwap boomeranThrowSfx;
    [SerializeField] private AbstractSoundSwap boomeranGetSfx;

    private Animator animator;
    private AudioSource audioSource;
    private Vector3 initialPosition;
    /// <summary>
    /// Set on application quit so OnDestroy can skip the win effects during shutdown.
    /// </summary>
    private bool quittingApp;

    #region Life cycle

    private void Awake()
    {
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        initialPosition = transform.position;
    }

    private void OnEnable()
    {
        AudioManager.Instance.PlayTripleMusic(chokkinaTheme);
    }

    private void Start()
    {
        Tantrum();
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.CompareTag("Chokkina Powerball"))
        {
            Destroy(collider.gameObject);
            animator.SetTrigger("powerball_come");
        }
    }

    public void OnChildTriggerEnter2D(ChildCollider child, Collider2D collider)
    {
        if (collider.CompareTag("Player"))
        { 
            // Stopping coroutines here cancels a tantrum in progress, so its closing steps
            // (clearing the tantrum flag, ending the shaking, firing powerball_go) do not run.
            StopAllCoroutines();
            TeleportOut();
        }
    }

    private void OnApplicationQuit()
    {
        quittingApp = true;
    }

    private void OnDestroy()
    {
        // Skipped while the app quits or a level loads, so tearing down the scene plays no jingle
        // and touches no other objects.
        if (!quittingApp && !Assets.Scripts.Manager.Singleton<Assets.Scripts.Manager.SceneLoader>.Instance.LoadingLevel)
        {
            AudioManager.Instance.PlayOneShotDualMusic(winJingle);
            StopAllCoroutines();
            
            Assets.Scripts.Manager.Singleton<CameraShake>.Instance.constantShaking = false;
            foreach (GameObject rock in GameObject.FindGameObjectsWithTag("Chokkina Rock"))
                Destroy(rock);
        }
    }

    #endregion

    #region Tantrum

    public void Tantrum()
    {
        StartCoroutine(TantrumCoroutine());
    }

    // Invoked from Animation
    public void PlayTantrum()
    {
        AKUtils.PlaySoundIfNotNull(audioSource, tantrumSfx);
    }

    public void PlayBoomeranThrow()
    {
        AKUtils.PlaySoundIfNotNull(audioSource, boomeranThrowSfx);
    }

    public void PlayBoomeranGet()
    {
        AKUtils.PlaySoundIfNotNull(audioSource, boomeranGetSfx);
    }

    private IEnumerator TantrumCoroutine()
    {
        animator.SetBool("tantrum", true);
        Assets.Scripts.Manager.Singleton<CameraShake>.Instance.constantShaking = true;

        yield return new WaitForSeconds(rockSpawnFirstDelay);

        for (int i = 0; i < numberOfRocks; i++)
        {
            ThrowRock();
            yield return new WaitForSeconds(rockSpawnDelay);
        }

        animator.SetBool("tantrum", false);
        Assets.Scripts.Manager.Singleton<CameraShake>.Instance.constantShaking = false;

        animator.SetTrigger("powerball_go");
    }

    private void ThrowRock()
    {
        Vector2 spawnPosition = minRockSpawn.position;
        // Random.Range with floats includes both ends, so each rock lands anywhere from
        // minRockSpawn's x to maxRockSpawn's x, keeping minRockSpawn's y.
        spawnPosition.x += Random.Range(0, maxRockSpawn.position.x - minRockSpawn.position.x);
        Instantiate(rockPrefab, spawnPosition, Quaternion.identity);
    }

    #endregion

    #region Powerball

    public void ThrowPowerball()
    {
        // The powerball only gets its motion values if the spawned prefab carries
        // ChokkinaPowerball.
        if (Instantiate(powerballPrefab, powerballSpawn.position, Quaternion.identity).TryGetComponent<ChokkinaPowerball>(out ChokkinaPowerball powerball))
            powerball.Move(powerballInitialSpeed, powerballForwardAcceleration, powerballBackwardsAcceleration);
    }

    #endregion

    #region Teleport

    public void TeleportOut()
    {
        animator.SetTrigger("teleport");
    }

    // Invoked from Animation
    public void Teleport()
    {
        StartCoroutine(TeleportCoroutine());
    }

    private IEnumerator TeleportCoroutine()
    {
        // Sprite direction takes effect after the coroutine is finished so we need to delay
        yield return new WaitForEndOfFrame();
        float newXPosition;
        // Exact comparison works because both branches assign the x directly; e.g. initial x 10
        // and teleportDistance 6 moves the boss to 4, and the next teleport moves it back to 10.
        if (transform.position.x == initialPosition.x)
            newXPosition = initialPosition.x - teleportDistance;
        else
            newXPosition = initialPosition.x;
        transform.position = new Vector3(newXPosition, transform.position.y, transform.position.z);
        transform.localScale = AKUtils.FlipSizeX(transform.localScale);

        // Negating all three values mirrors the next powerball's motion to match the new facing.
        powerballInitialSpeed *= -1;
        powerballForwardAcceleration *= -1;
        powerballBackwardsAcceleration *= -1;
    }

    #endregion
}
