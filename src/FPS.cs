/*
 * Debug overlay that, when debug mode is on, shows the active scene name and the average frame
 * rate, refreshed every updateInterval seconds. Otherwise Start deactivates its own GameObject.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class FPS : MonoBehaviour
{
    public float updateInterval = 0.5f;

    private TMP_Text text;
    private float accum;
    private float frames;
    private float timeleft;

    private void Start()
    {
        if (!DebugMode.DebugModeEnabled)
        {
            gameObject.SetActive(false);
            return;
        }

        timeleft = updateInterval;

        text = GetComponentInChildren<TMP_Text>(true);
        text.gameObject.SetActive(true);
        text.enabled = true;
    }

    private void Update()
    {
        timeleft -= Time.deltaTime;
        // Each frame adds its instantaneous rate scaled by timeScale. With 0.02-second frames at
        // timeScale 1, each frame adds 50, so the displayed average is 50.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        if (timeleft <= 0.0)
        {
            text.text = "Scene: " + SceneManager.GetActiveScene().name + "\nFPS: " + (accum / frames).ToString("f2");
            timeleft = updateInterval;
            accum = 0f;
            frames = 0f;
        }
    }
}
