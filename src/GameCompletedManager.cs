/*
 * On start, marks the game as completed and saves the options.
 */
using Assets.Scripts.Manager;
using UnityEngine;

public class GameCompletedManager : MonoBehaviour
{
    private void Start()
    {
        OptionsManager.GameCompleted = true;

        GetComponent<SaveGameManager>().SaveOptions();
    }
}
