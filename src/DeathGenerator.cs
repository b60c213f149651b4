/*
 * On the first collision with the player, spawns the death prefab at the spawn point. It then
 * disables itself so later hits spawn nothing.
 */
using UnityEngine;

public class DeathGenerator : MonoBehaviour
{
    [SerializeField] private GameObject death;
    [SerializeField] private Transform spawn;

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (enabled && collision.gameObject.CompareTag("Player"))
        {
            Instantiate(death, spawn.position, new Quaternion());
            enabled = false;
        }
    }
}
