/*
 * Asset mapping scene names to displayed level names.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "LeveslNames", menuName = "Alex Kidd/LevelsNames", order = 1)]
public class LevelsNames : ScriptableObject
{
    [SerializeField] private SceneLevelName[] scenesLevelsNames;

    /// <summary>
    /// Linear search that stops at the first entry whose sceneName matches. It returns null when no
    /// entry matches or the array is empty.
    /// </summary>
    public string LevelName(string sceneName)
    {
        string levelName = null;

        for (int i = 0; i < scenesLevelsNames.Length && levelName == null; i++)
        {
            if (scenesLevelsNames[i].sceneName == sceneName)
            {
                levelName = scenesLevelsNames[i].levelName;
            }
        }

        return levelName;
    }

    /// <summary>
    /// Exchanges sceneName and levelName in every entry. Afterwards LevelName looks up by level
    /// name and returns the scene name, and a second call restores the mapping.
    /// </summary>
    public void SwapLevelsNames()
    {
        string temp;
        foreach (SceneLevelName entry in scenesLevelsNames)
        {
            temp = entry.levelName;
            entry.levelName = entry.sceneName;
            entry.sceneName = temp;
        }
    }
}
