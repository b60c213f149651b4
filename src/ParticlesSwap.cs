using UnityEngine;

public class ParticlesSwap : AbstractSwap
{
    #region Serialized fields

    [SerializeField]
    private SpawnType spawnType = SpawnType.SpawnAll;

    [SerializeField]
    private GameObject[] retroParticles = null;

    [SerializeField]
    private GameObject[] remakeParticles = null;

    #endregion

    //-----------------
    #region Public methods

    public void Spawn(Vector3 position)
    {
        if (!InvisibilityMode.Invisible)
        {
            GameObject[] particles;
            if (RetroMode)
            {
                particles = retroParticles;
            }
            else
            {
                particles = remakeParticles;
            }

            if (particles != null && particles.Length != 0) // Checks if there are any particles
            {
                SpawnParticles(particles, position);
            }
        }
    }

    private void SpawnParticles(GameObject[] particles, Vector3 position)
    {
        // Iterates through all particles if spawnType is SpawnAll
        if (spawnType == SpawnType.SpawnAll)
        {
            foreach (GameObject particle in particles)
            {
                Instantiate(particle, position, new Quaternion());
            }
        }

        // Otherwise picks a random particle element in the array
        else
        {
            GameObject particle = AKUtils.RandomFromArray(particles);
            Instantiate(particle, position, new Quaternion());
        }
    }

    #endregion

    //-----------------
    #region Overrides AbstractSwap

    override public void Swap()
    {
        // Does nothing, Classes using this require inherited methods
    }

    #endregion
}
