/*
 * Health, scoring and death shared by enemies. Trigger and collision entries go through
 * HandleCollision. There, contact with the player object kills the player when canKillAlex is set,
 * but a rider with an AlexMotorbikeController either explodes (for a boat) or hurts this enemy.
 * Punches, punch waves and shields hurt it, with optional knockback and hit particles, and each
 * MiniAlex hurts it once. GetHurt lowers life, plays wound sounds, flashes and adds score. Once
 * life is at or below zero, Explode plays death sounds, disables and destroys the object, spawns
 * particles, adds the kill score and invokes killedAction.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class Killable : MonoBehaviour
{
    [SerializeField] public int scorePerHit;
    [SerializeField] public int scoreWhenKilled;
    [SerializeField] private ParticlesSwap explosionParticles;
    [SerializeField] private ParticlesSwap hitParticles;
    [SerializeField] private AbstractSoundSwap[] woundSounds;
    [SerializeField] private AbstractSoundSwap[] deathSounds;
    [SerializeField] private UnityEvent killedAction;

    [Header("Displacement")]
    [SerializeField] private bool displaceWhenHit;
    [SerializeField] private float displacementDistance;

    /// <summary>
    /// Starting hit count; Parplin reads it in Awake as its maximum life.
    /// </summary>
    public int life = 1;
    [SerializeField] private bool canKillAlex = true;
    public bool canBeKilledByMortalDanger = true;
    
    private EnemyFlash flash;
    private Rigidbody2D rb;
    /// <summary>
    /// Every MiniAlex that has hit is kept, so one that stays in contact or comes back counts only
    /// once for this object's lifetime.
    /// </summary>
    private HashSet<MiniAlex> alreadyHitMiniAlex = new HashSet<MiniAlex>();

    private void Start()
    {
        flash = GetComponentInChildren<EnemyFlash>(true);
        rb = GetComponent<Rigidbody2D>();
    }

    protected virtual void OnTriggerEnter2D(Collider2D collider)
    {
        HandleCollision(collider);
    }

    private void OnCollisionEnter2D(Collision2D collision) => HandleCollision(collision);

    protected void HandleCollision(Collision2D collision) => HandleCollision(collision.collider);

    protected void HandleCollision(Collider2D collider)
    {
        // Unity still sends trigger and collision messages to a disabled component, so enabled is
        // checked here; Explode clears it.
        if (enabled)
        {
            if (AKUtils.IsAlex(collider))
            {
                if(collider.TryGetComponent<AlexMotorbikeController>(out AlexMotorbikeController motorbike)) {
                    // A boat explodes without costing this enemy any life.
                    if(motorbike is AlexBoatController) ((AlexBoatController)motorbike).Explode();
                    else GetHurt();
                } 
                else if (canKillAlex) GameController.Instance.AlexDies();
            }
            else if(collider.CompareTag("Alex Punch") || collider.CompareTag("Alex Punch Wave") || collider.CompareTag("Alex Shield")){
                GetHurt();
                if (displaceWhenHit) Displace(AKUtils.Alex().transform);
                hitParticles?.Spawn(collider.transform.position);
            }
            else if(collider.CompareTag("Mini Alex"))
            {
                MiniAlex miniAlex = collider.GetComponent<MiniAlex>();
                if (!alreadyHitMiniAlex.Contains(miniAlex))
                {
                    alreadyHitMiniAlex.Add(miniAlex);
                    GetHurt();
                    if (displaceWhenHit) Displace(collider.transform);
                }
            }
            
            // Checked after every branch, including contacts that did no damage.
            if(life <= 0){
                Explode();
            }
        }
    }

    public void GetHurt()
    {
        life--;
        foreach(AbstractSoundSwap soundSwap in woundSounds)
        {
            AudioManager.Instance.PlaySoundInPosition(soundSwap.Clip(), transform.position);
        }
        // Only surviving hits flash; the killing hit goes on to Explode.
        if (life > 0) flash?.Flash();
        // The per-hit score is also added on the killing hit, before scoreWhenKilled.
        InventoryManager.Score += scorePerHit;
    }

    public void Explode() {
        foreach(AbstractSoundSwap soundSwap in deathSounds)
        {
            AudioManager.Instance.PlaySoundInPosition(soundSwap.Clip(), transform.position);
        }
        // Destroy takes effect at the end of the frame, so the calls below still run; disabling
        // keeps another hit in the same frame from exploding it again.
        enabled = false;
        Destroy(gameObject);
        explosionParticles?.Spawn(transform.position);
        InventoryManager.Score += scoreWhenKilled;
        killedAction?.Invoke();
    }

    private void Displace(Transform hitOrigin)
    {
        // E.g. a hit from the left with displacementDistance 0.5 moves the object 0.5 to the
        // right; MovePosition is used when a Rigidbody2D exists.
        bool hitFromLeft = hitOrigin.position.x < transform.position.x;
        // Both branches push away from the hit.
        if (rb != null) rb.MovePosition((Vector2)(transform.position + new Vector3(displacementDistance * (hitFromLeft? 1 : -1), 0)));
        else transform.Translate(new Vector2(displacementDistance * (hitFromLeft? 1 : -1), 0));
    }

}
