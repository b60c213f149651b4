/*
 * PlayParticles activates every listed particle object; nothing in this class deactivates them
 * again.
 */
using UnityEngine;

public class ParticlePlayer : MonoBehaviour
{
    public GameObject[] particles = null;

    public void PlayParticles()
    {
        foreach (GameObject particlesGameObject in particles)
            particlesGameObject.SetActive(true);
    }
}
