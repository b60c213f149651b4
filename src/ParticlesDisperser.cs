/*
 * When the object is destroyed, each particle system found at start is stopped, detached and
 * destroyed destructionTime seconds later. Particles already emitted stay visible after the parent
 * is gone. Nothing happens while the application quits.
 */
using UnityEngine;

public class ParticlesDisperser : MonoBehaviour
{
    [SerializeField] private float destructionTime = 5F;
    private ParticleSystem[] particleSystems;
    private bool appQuitting;

    private void Start()
    {
        // This includes systems on this object itself, collected once; systems added later are not
        // handled.
        particleSystems = GetComponentsInChildren<ParticleSystem>();
    }

    private void OnApplicationQuit()
    {
        appQuitting = true;
    }

    private void OnDestroy()
    {
        if (!appQuitting)
        {
            foreach (ParticleSystem ps in particleSystems)
            {
                ps.Stop();
                // Unparenting keeps the system from being destroyed together with its parent.
                ps.transform.SetParent(null);
                Destroy(ps.gameObject, destructionTime);
            }
        }            
    }
}
