/*
 * Base for modal prompts: each frame reads player 0's UI Cancel and UI Confirm buttons and routes
 * them to the subclass; cancel wins when both are pressed in one frame.
 */
using UnityEngine;
using Rewired;

public abstract class PopUp : MonoBehaviour
{
    protected Player player;

    void Awake()
    {
        player = ReInput.players.GetPlayer(0);
    }
    protected virtual void Update()
    {
        if (player.GetButtonDown("UI Cancel"))
        {
            CancelPressed();
        }
        else if (player.GetButtonDown("UI Confirm"))
        {
            OKPressed();
        }
    }
    public abstract void CancelPressed();
    protected abstract void OKPressed();
}
