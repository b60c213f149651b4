/*
 * On trigger or collision contact, kills the hero through GameController. When allowed, it instead
 * destroys enemies whose Killable permits it.
 */
using UnityEngine;
using Assets.Scripts.Manager;

public class MortalDanger : MonoBehaviour
{
    [SerializeField]
    private bool canKillEnemies;

    public bool canBeIgnoredByInvincibleAlex;

    private void OnTriggerEnter2D(Collider2D collider)
    {
        HandleCollision(collider);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        HandleCollision(collision.collider);
    }

    private void HandleCollision (Collider2D collider)
    {
        if (AKUtils.IsAlex(collider))
        {
            GameController.Instance.AlexDies(!canBeIgnoredByInvincibleAlex);
        }
        else if (
            canKillEnemies &&
            collider.TryGetComponent(out Killable killable) &&
            killable.canBeKilledByMortalDanger)
        {
            // Destroys the whole object that holds the collider, not only its Killable.
            Destroy(collider.gameObject);
        }
    }
}
