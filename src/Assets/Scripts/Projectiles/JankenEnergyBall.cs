/*
 * Energy ball that tells the JankenTheGreat it was given whenever it is destroyed, except while
 * the application quits or a level loads; Explode spawns particles at its position and removes the
 * ball one frame later.
 */
using Assets.Scripts.Manager;

using UnityEngine;

namespace Assets.Scripts.Projectiles
{
    public class JankenEnergyBall : MonoBehaviour
    {
        public JankenTheGreat Janken { get; set; }

        private bool appQuitting = false;

        private void OnApplicationQuit()
        {
            this.appQuitting = true;
        }

        private void OnDestroy()
        {
            // Quitting and level loading destroy the ball without play causing it, so Janken is
            // not told then.
            if (!this.appQuitting && !Singleton<SceneLoader>.Instance.LoadingLevel)
            {
                this.Janken?.EnergyBallDestroyed(this);
            }
        }

        public void Explode()
        {
            GetComponent<ParticlesSwap>().Spawn(transform.position);
            StartCoroutine(DestroyInNextFrame());
        }

        private System.Collections.IEnumerator DestroyInNextFrame()
        {
            // Defers the Destroy by one frame; the resulting OnDestroy then notifies Janken.
            yield return null;

            Destroy(this.gameObject);
        }
    }
}
