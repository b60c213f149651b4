/*
 * Spawns dropPrefab at spawn's position when this object is destroyed, except while the
 * application is quitting.
 */
using UnityEngine;

public class OnDestroyDrop : MonoBehaviour
{
    [SerializeField] private GameObject dropPrefab = null;
    [SerializeField] private Transform spawn = null;
    public GameObject DropPrefab 
    { 
        get => dropPrefab; 
        // The setter is empty, so the property is effectively read-only.
        private set { }
    }
    private bool quittingApp = false;

    /// <summary>
    /// Quit is signalled before objects are torn down, so the flag stops drops from spawning during
    /// shutdown.
    /// </summary>
    private void OnApplicationQuit()
    {
        quittingApp = true;
    }

    private void OnDestroy()
    {
        if (!quittingApp)
            Instantiate(dropPrefab, spawn.position, Quaternion.identity);
    }
}
