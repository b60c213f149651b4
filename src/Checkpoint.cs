/*
 * Records a respawn position and water-mode flag in SceneLoader when the player enters, and asks
 * the dungeon camera, if there is one, to save its position.
 */
using UnityEngine;
using Assets.Scripts.Manager;

public class Checkpoint : MonoBehaviour
{
    public bool ForceWaterMode { get; set; } = false;
    
    private Vector3 safePosition;
    private static DungeonCameraController dungeonCamera;

    private void Awake()
    {
        // Index 0 is this object's own Transform, so index 1 is the first child, whose position is
        // the safe position. At least one child is required.
        safePosition = GetComponentsInChildren<Transform>()[1].position;
        if (!dungeonCamera)
        {
            dungeonCamera = FindObjectOfType<DungeonCameraController>();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            SceneLoader.SafePosition = safePosition;
            SceneLoader.SafePositionWaterMode = (bool)AKUtils.AlexSwimController() || ForceWaterMode;
            if (dungeonCamera)
            {
                dungeonCamera.SavePosition();
            }
            if (DebugMode.DebugModeEnabled)
            {
                name += "*";
            }
        }
    }
}
