/*
 * Spawns a random grass particle prefab at this object's position when Alex enters the trigger
 * with non-zero horizontal speed while not invisible.
 */
using UnityEngine;

public class GrassBreaking : MonoBehaviour
{
    [SerializeField]
    private GameObject[] grassParticlesPrefabs;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.TryGetComponent(out AlexMovementController acMovementController) && acMovementController.HorizontalSpeed != 0
            && !InvisibilityMode.Invisible)
            Instantiate(AKUtils.RandomFromArray(grassParticlesPrefabs), transform.position, Quaternion.identity);
    }
}
