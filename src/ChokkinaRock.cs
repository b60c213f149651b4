/*
 * When a falling rock's trigger meets the Floor tag, it spawns a hole at holeSpawn, moves its
 * particle object under the hole, stops those particles and destroys itself; an appearance sound
 * plays once it becomes visible.
 */
using UnityEngine;

public class ChokkinaRock : MonoBehaviour
{
    [SerializeField] private GameObject holePrefab;
    [SerializeField] private Transform holeSpawn;
    [SerializeField] private GameObject particles;
    [Header("Sounds")]
    [SerializeField] private AbstractSoundSwap appearanceSfx;

    private AudioSource audioSource;

    private void Awake()
    {
        audioSource = GetComponent<AudioSource>();
    }

    private void OnBecameVisible()
    {
        AKUtils.PlaySoundIfNotNull(audioSource, appearanceSfx);
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.CompareTag("Floor"))
        {
            GameObject holeInstance = Instantiate(holePrefab, holeSpawn.position, Quaternion.identity);
            // Reparenting keeps the particle object alive after the rock is destroyed.
            particles.transform.SetParent(holeInstance.transform);
            foreach (ParticleSystem particle in particles.GetComponentsInChildren<ParticleSystem>())
                particle.Stop();
            Destroy(gameObject);
        }
    }
}
