/*
 * On Start, shows only the descendants named exactly like the active scene and hides the rest.
 * Index 0 is skipped because GetComponentsInChildren returns this object's own transform first,
 * and by default it finds only objects that are already active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MapClassic : MonoBehaviour
{
    void Start()
    {
        ShowLevelArrow();
    }

    void ShowLevelArrow()
    {
        Transform[] childs = GetComponentsInChildren<Transform>();

        for (int i = 1; i < childs.Length; i++)
        {
            childs[i].gameObject.SetActive(childs[i].name == SceneManager.GetActiveScene().name);
        }
    }
}
