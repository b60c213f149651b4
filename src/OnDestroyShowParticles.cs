/*
 * On destruction, spawns the configured particles at the object's position, unless a level is
 * loading or the application is quitting. Objects torn down in those cases spawn nothing.
 */
using Assets.Scripts.Manager;
using UnityEngine;

public class OnDestroyShowParticles : MonoBehaviour
{
    [SerializeField] private ParticlesSwap particles;
    private bool appQuitting = false;

    private void OnApplicationQuit()
    {
        appQuitting = true;
    }

    private void OnDestroy()
    {
        if(!SceneLoader.Instance.LoadingLevel && !appQuitting)
            particles.Spawn(transform.position);
    }
}
