using UnityEngine;
using UnityEngine.Tilemaps;

public class StateSwap : AbstractSwap
{
    #region Serialized Fields

    [SerializeField]
    private GameObject[] classicGameObjects = null;

    [SerializeField]
    private GameObject[] remakeGameObjects = null;

    #endregion

    #region Unity calls

    // Starts by swapping, since all swaps already happen before 0 seconds
    private void Start()
    {
        Swap();
    }

    #endregion

    //-----------------
    #region Public methods

    override public void Swap()
    {
        if (RetroMode)
        {
            ActivateRetroMode();
        }
        else
        {
            ActivateRemakeMode();
        }
    }

    #endregion

    //-----------------
    #region Private methods

    private void ActivateRetroMode()
    {
        ChangeState(remakeGameObjects, false);
        ChangeState(classicGameObjects, true);
    }

    private void ActivateRemakeMode()
    {
        ChangeState(classicGameObjects, false);
        ChangeState(remakeGameObjects, true);
    }

    private void ChangeState(GameObject[] gameObjects, bool state)
    {
        // Ignores null game objects

        foreach (GameObject swappedObject in gameObjects)
        {
            if (swappedObject != null)
            {
                // If its a tilemap, switch its renderer instead
                if (swappedObject.GetComponent<TilemapCollider2D>())
                {
                    swappedObject.GetComponent<TilemapRenderer>().enabled = state;
                }

                // Regular state swap
                else
                {
                    swappedObject.SetActive(state);
                }
            }
        }
    }

    #endregion
}
