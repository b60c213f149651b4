/*
 * Runs a set of particle systems for an invincibility period, lowering each system's particle cap
 * linearly from its start limit to its end limit over the effect time, then stopping them. One
 * coroutine handle is shared by the public methods. Starting again restarts the ramp, unpausing
 * replays the systems only while a ramp is running, and stopping cancels the ramp and clears the
 * particles. Pausing stops and clears the systems but leaves the ramp running.
 */
using System.Collections;
using UnityEngine;

public class InvincibilitySparkles : MonoBehaviour
{
    [System.Serializable]
    public class ParticlesAndLimits
    {
        public ParticleSystem particles;
        public int maxParticlesAtStart = 50;
        public int maxParticlesAtEnd = 5;
    }

    public ParticlesAndLimits[] particles;
    private Coroutine particlesChangeCoroutine;

    /// <summary>
    /// When showParticles is false, the caps and the ramp still run without playing the systems, so
    /// a later UnPauseParticles can show them partway through.
    /// </summary>
    public void StartParticles(float effectTime, bool showParticles)
    {
        foreach (ParticlesAndLimits particlesLimits in particles)
        {
            // main is a struct wrapper around the system, so setting maxParticles on this copy
            // still changes the system.
            var main = particlesLimits.particles.main;
            main.maxParticles = particlesLimits.maxParticlesAtStart;
            if (showParticles)
            {
                particlesLimits.particles.Play();
            }
        }
        if (particlesChangeCoroutine != null)
        {
            StopCoroutine(particlesChangeCoroutine);
        }
        particlesChangeCoroutine = StartCoroutine(ChangeMaxParticlesOverTime(effectTime));
    }

    public void PauseParticles()
    {
        foreach (ParticlesAndLimits particlesLimits in particles)
        {
            particlesLimits.particles.Stop();
            // Clear removes live particles at once instead of letting them finish.
            particlesLimits.particles.Clear();
        }
    }

    public void UnPauseParticles()
    {
        if (particlesChangeCoroutine != null)
        {
            foreach (ParticlesAndLimits particlesLimits in particles)
            {
                particlesLimits.particles.Play();
            }
        }
    }

    public void StopParticles()
    {
        if (particlesChangeCoroutine != null)
        {
            StopCoroutine(particlesChangeCoroutine);
            particlesChangeCoroutine = null;
        }
        PauseParticles();
    }

    private IEnumerator ChangeMaxParticlesOverTime(float time)
    {
        float elapsed = 0;
        // A time of zero or less skips the loop, and the systems stop on the first step.
        while (elapsed < time)
        {
            foreach (ParticlesAndLimits particlesLimits in particles)
            {
                var main = particlesLimits.particles.main;
                // With limits 50 and 5 at the halfway point, Lerp gives 27.5 and RoundToInt gives
                // 28.
                main.maxParticles = Mathf.RoundToInt(Mathf.Lerp(particlesLimits.maxParticlesAtStart, 
                    particlesLimits.maxParticlesAtEnd, elapsed / time));
            }
            // Scaled deltaTime is used, so the ramp slows with the time scale and stops while it
            // is zero.
            elapsed += Time.deltaTime;
            yield return null;
        }
        foreach (ParticlesAndLimits particlesLimits in particles)
        {
            particlesLimits.particles.Stop();
        }
        // Clearing the handle tells UnPauseParticles that no ramp is running any more.
        particlesChangeCoroutine = null;
    }
}
