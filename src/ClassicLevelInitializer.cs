/*
 * On Start, sets the level SceneLoader loads next to firstLevelName.
 */
using Assets.Scripts.Manager;
using UnityEngine;

public class ClassicLevelInitializer : MonoBehaviour {
    public string firstLevelName;

    private void Start() {
        SceneLoader.NextLevel = firstLevelName;
    }
}
