/*
 * Copies an inspector flag into the static DebugModeEnabled at Start, and hides the mouse cursor
 * whenever debug mode is off.
 */
using UnityEngine;

public class DebugMode : MonoBehaviour
{
    public static bool DebugModeEnabled { get; private set; }

    public bool enableDebugMode;

    private void Start()
    {
        DebugModeEnabled = enableDebugMode;
        
        if (!DebugModeEnabled)
            Cursor.visible = false;
    }
}
