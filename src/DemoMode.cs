/*
 * Copies an inspector flag into the static DemoModeEnabled at Start, where other code can read it.
 */
using UnityEngine;

public class DemoMode : MonoBehaviour
{
    public static bool DemoModeEnabled { get; private set; }

    public bool enableDemoMode;

    private void Start()
    {
       DemoModeEnabled = enableDemoMode;
    }
}
