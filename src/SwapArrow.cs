/*
 * Shows the swap hint arrow until Swap is pressed or arrowVisibleTime seconds of scaled time pass,
 * then hides it.
 */
using Rewired;
using System.Collections;
using UnityEngine;

public class SwapArrow : MonoBehaviour
{
    public float arrowVisibleTime = 3;

    public void ActivateSwapArrow()
    {
        gameObject.SetActive(true);
        StartCoroutine(ShowArrowCoroutine());
    }

    IEnumerator ShowArrowCoroutine()
    {
        float elapsedTime = 0;
        bool swapDone = false;
        Player player = ReInput.players.GetPlayer(0);
        while(elapsedTime < arrowVisibleTime && !swapDone)
        {
            // A press is seen for one frame only, and the arrow hides on the next loop check after
            // the yield.
            swapDone = player.GetButtonDown("Swap");
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        gameObject.SetActive(false);
    }
}
