/*
 * Extends the motorbike controller for water: it reuses the base input, speed and jump handling,
 * and adds a projectile that carries part of the current horizontal speed. A new projectile is
 * created only when the previous instance is gone, so at most one of these exists at a time.
 * Hitting a red bubble or an enemy explodes the boat into a falling prefab parented to the camera.
 * The ResetYSpeed override keeps vertical speed at zero on the floor, and the Floor override shows
 * the water splash while grounded.
 */
using Assets.Scripts.Manager;
using UnityEngine;
using UnityEngine.Serialization;

public class AlexBoatController : AlexMotorbikeController
{
    [Header("Projectiles")]
    [SerializeField][FormerlySerializedAs("proyectilePrefab")] private GameObject projectilePrefab;
    [SerializeField][FormerlySerializedAs("proyectileSpawn")] private Transform projectileSpawn;
    [SerializeField] private ObjectFader waterSplash;

    [SerializeField] [Range(0f, 2f)] private float inertiaMultiplierForProjectile = 1f;

    [Header("Explotion")]
    [SerializeField] private GameObject alexFallingPrefab;

    private Transform cameraTransform;
    private GameObject projectileInstance;
    private bool alreadyExploded;

    protected override void Start()
    {
        base.Start();
        AudioManager.Instance.PlayBoatMusic();
        cameraTransform = Camera.main.transform;
    }

    protected override void Update()
    {
        base.Update();
        // Unity's destroyed-object check makes !projectileInstance true once the previous
        // projectile has been destroyed.
        if (player.GetButtonDown("Fire") && !projectileInstance)
        {
            projectileInstance = Instantiate(projectilePrefab, projectileSpawn.position, new Quaternion());
            var punchWaveComponent = projectileInstance.GetComponent<PunchWave>();
            // The projectile inherits horizontal speed scaled by a multiplier between 0 and 2. For
            // example, xVelocity 6 with multiplier 0.5 adds 3.
            punchWaveComponent.AddSpeed(xVelocity * inertiaMultiplierForProjectile);
            punchWaveComponent.SetDirection(HorizontalDirection.Right);
        }
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Red Bubble") || collision.gameObject.CompareTag("Enemy"))
        {
            Explode();
        }
    }

    /// <summary>
    /// The flag means only the first call does anything, even if several collisions arrive.
    /// </summary>
    public void Explode()
    {
        if (!alreadyExploded)
        {
            alreadyExploded = true;
            AudioManager.Instance.StopMusic();
            // Destroy takes effect at the end of the frame, so the next line can still read this
            // object's position.
            Destroy(gameObject);
            // Parenting the falling prefab to the camera makes it move with the view.
            Instantiate(alexFallingPrefab, transform.position, new Quaternion(), cameraTransform);
        }
    }

    protected override void ResetYSpeed()
    {
        // Zero, instead of the base class's downward -gravity, keeps a grounded boat at a steady
        // height on the water.
        yVelocity = 0;
    }

    protected override void Floor(bool activated)
    {
        waterSplash.TargetAlpha = activated ? 0.5f : 0f;
    }
}
