/*
 * Switches to fullscreen at a 4:3 size matching the monitor's current height; a height of 1080
 * gives 1440 by 1080.
 */
using UnityEngine;

public class ResolutionChanger : MonoBehaviour
{
    private void Start()
    {
        int height = Screen.currentResolution.height;
        Screen.SetResolution(height * 4 / 3, height, true);
    }
}
