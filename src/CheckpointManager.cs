/*
 * Adds one Checkpoint per active Collider2D in this hierarchy at start, copying forceWaterMode
 * into each.
 */
using UnityEngine;

public class CheckpointManager : MonoBehaviour
{
    [SerializeField] private bool forceWaterMode;

    private void Start()
    {
        foreach (var checkpointCollider in GetComponentsInChildren<Collider2D>())
        {
            var checkpoint = checkpointCollider.gameObject.AddComponent<Checkpoint>();
            checkpoint.ForceWaterMode = forceWaterMode;
        }
    }
}
