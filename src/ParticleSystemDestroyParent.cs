/*
 * Destroys the parent object when this particle system stops. Unity calls OnParticleSystemStopped
 * only when the system's stop action is set to Callback.
 */
using UnityEngine;

public class ParticleSystemDestroyParent : MonoBehaviour
{
    private void OnParticleSystemStopped()
    {
        Destroy(transform.parent.gameObject);
    }
}
