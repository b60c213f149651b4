/*
 * Destroys the object once no camera renders it. If overrideParticles is set, it first disables
 * the object's OnDestroyShowParticles component.
 */
using UnityEngine;

public class OnBecameInvisibleDestroyer : MonoBehaviour
{
    [SerializeField] private bool overrideParticles = false;

    private void OnBecameInvisible()
    {
        if (overrideParticles && TryGetComponent(out OnDestroyShowParticles particles))
            particles.enabled = false;

        Destroy(gameObject);
    }
}
