/*
 * A 2D trigger for objects carrying Death. It destroys them on entry when destroyDeathEnemies is
 * set; otherwise it gives them alternativeSpeed while they are inside and restores the saved speed
 * on exit.
 */
using UnityEngine;

namespace Assets.Scripts.Destroyer
{
    public class DeathDestroyer : MonoBehaviour
    {
        [SerializeField] private bool destroyDeathEnemies = default;
        [SerializeField] private float alternativeSpeed = default;

        private float originalSpeed = default;

        private void OnTriggerEnter2D(Collider2D collider)
        {
            if (collider.TryGetComponent(out Death death))
            {
                if (destroyDeathEnemies)
                {
                    Destroy(collider.gameObject);

                    return;
                }

                // The speed is captured from the first Death to enter and reused for later ones:
                // if the first has speed 3, a later one at 5 leaves at 3. A value of 0 counts as
                // not yet captured.
                if (originalSpeed == 0)
                {
                    originalSpeed = death.speed;
                }

                death.speed = alternativeSpeed;
            }
        }

        private void OnTriggerExit2D(Collider2D collider)
        {
            if (!destroyDeathEnemies && collider.TryGetComponent(out Death death))
            {
                death.speed = originalSpeed;
            }
        }
    }
}
