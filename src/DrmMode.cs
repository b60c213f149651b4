/*
 * Copies the DrmType chosen in the inspector into the static CurrentDrmType during Awake.
 * SteamMode and EpicMode are static checks on that value. Before any Awake runs, the value is
 * NONE, the enum default.
 */
using UnityEngine;

public class DrmMode : MonoBehaviour
{
    [SerializeField] private DrmType drmType;

    public static DrmType CurrentDrmType { get; private set; }

    public enum DrmType
    {
        NONE,
        STEAM,
        EPIC
    }

    private void Awake()
    {
        CurrentDrmType = drmType;
    }

    public static bool SteamMode()
    {
        return CurrentDrmType == DrmType.STEAM;
    }

    public static bool EpicMode()
    {
        return CurrentDrmType == DrmType.EPIC;
    }
}
