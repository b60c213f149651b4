/*
 * While enabled, fires projectiles from its position in an endless loop, each moving horizontally
 * at projectileSpeed, with shootDelay seconds between shots.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Enemies.Bosses.Classic
{
    public class ChokkinaBodyClassic : MonoBehaviour
    {
        [SerializeField] private GameObject projectileprefab;
        [SerializeField] private float projectileSpeed;
        [SerializeField] private float shootDelay;

        private void OnEnable()
        {
            StartCoroutine(ShootCoroutine());
        }

        private void OnDisable()
        {
            StopAllCoroutines();
        }

        private void OnDestroy()
        {
            StopAllCoroutines();
        }

        private IEnumerator ShootCoroutine()
        {
            while (true)
            {
                // The first shot comes one frame after enabling; since OnDisable stops the loop,
                // each re-enable starts the timing afresh.
                yield return null;
                GameObject projectile = Instantiate(projectileprefab, transform.position, Quaternion.identity);

                // The prefab must carry a Rigidbody2D. A negative projectileSpeed sends shots
                // left, and vertical speed is always 0.
                projectile.GetComponent<Rigidbody2D>().velocity = new Vector2(projectileSpeed, 0f);

                yield return new WaitForSeconds(shootDelay);
            }
        }
    }
}
