// Stand-in for the Steam library's usual start-up component (SteamManager, global namespace): a
// MonoBehaviour that starts the Steam API in Awake, keeps itself across scenes and says in
// Initialized whether starting worked. Here starting only records that it started.
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    private static SteamManager instance;

    static SteamManager()
    {
        Runtime.Resetting += () => instance = null;
    }

    /// <summary>True once an instance has started, while it is not destroyed.</summary>
    public static bool Initialized => instance != null;

    private void Awake()
    {
        // One instance runs at a time, as in the library: a second one removes its object.
        if (instance != null)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private void OnDestroy()
    {
        if (instance == this) instance = null;
    }
}
