/*
 * A serializable pair that maps a scene name to a level name.
 */
using UnityEngine;

[System.Serializable]
public class SceneLevelName
{
    public string sceneName;
    public string levelName;
}
