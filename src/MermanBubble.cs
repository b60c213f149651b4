/*
 * A bubble that kills Alex on contact. It destroys itself when it leaves every camera's view, or
 * when it hits anything other than an EndOfLevel, a Merman-tagged collider or a Player-tagged
 * collider.
 */
using UnityEngine;
using Assets.Scripts.Manager;

public class MermanBubble : MonoBehaviour
{
    private void OnBecameInvisible()
    {
        Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (AKUtils.IsAlex(collider))
            GameController.Instance.AlexDies();
        else if (!collider.TryGetComponent<EndOfLevel>(out _) && !collider.CompareTag("Merman") && !collider.CompareTag("Player"))
            Destroy(gameObject);
    }
}
