/*
 * Title-screen gate: preloads sceneToLoad shortly after start, then switches to it when player 0
 * presses UI Start, or any button if pressAnyButton is set, unless blockLoad is on.
 */
using Assets.Scripts.Manager;
using Rewired;
using System.Collections;
using UnityEngine;

public class PressStart : MonoBehaviour
{
    [SerializeField]
    private string sceneToLoad = null;

    [SerializeField]
    private bool pressAnyButton = false;
    [SerializeField]
    private bool blockLoad;
    private Player player;

    private IEnumerator Start()
    {
        player = ReInput.players.GetPlayer(0);
        // Preloading waits past the end of the first frame and then one more frame.
        yield return new WaitForEndOfFrame();

        yield return null;

        SceneLoader.Instance.PreloadLevel(sceneToLoad);

    }

    private void Update()
    {
        if (!(blockLoad))
        {
            if (player.GetButtonDown("UI Start") || (pressAnyButton && player.GetAnyButtonDown()))
            {
                SceneLoader.Instance.LoadPreloadedLevel();
            }
        }
    }
}
