/*
 * Hides a set of scene objects at start and shows them again when a block is used. It shows either
 * all of them at once or one per use, in array order.
 */
using UnityEngine;

public class Activator : MonoBehaviour, IBlockAction
{
    [SerializeField]
    private bool oneEachTime;
    [SerializeField]
    private GameObject[] gameObjectsToEnable;

    private int index;

    private void Start()
    {
        DisableGameObjects();
    }

    public void ChangeGameObjectsState(bool state)
    {
        // In one-at-a-time mode the index only grows. Each use changes the next object in the
        // array, and uses after the last one do nothing. The other mode skips empty array slots.
        if (oneEachTime)
        {
            if (index < gameObjectsToEnable.Length)
            {
                gameObjectsToEnable[index].SetActive(state);
                index++;
            }
        }
        else
        {
            for (int i = 0; i < gameObjectsToEnable.Length; i++)
            {
                if (gameObjectsToEnable[i])
                    gameObjectsToEnable[i].SetActive(state);
            }
        }
    }

    private void DisableGameObjects()
    {
        for (int i = 0; i < gameObjectsToEnable.Length; i++)
        {
            gameObjectsToEnable[i].SetActive(false);
        }
    }

    public void OnBlockUsed()
    {
        ChangeGameObjectsState(true);
    }
}
