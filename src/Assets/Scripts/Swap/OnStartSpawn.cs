/*
 * Spawns the assigned ParticlesSwap effect at this object's position once, when Start runs.
 */
using UnityEngine;

namespace Assets.Scripts.Swap
{
    public class OnStartSpawn : MonoBehaviour
    {
        [SerializeField]
        private ParticlesSwap particlesSwap;

        private void Start()
        {
            particlesSwap.Spawn(transform.position);
        }
    }
}
