/*
 * Destroys its object seconds after each time it is enabled.
 */
using System.Collections;
using UnityEngine; 

public class DestroyAfterSeconds : MonoBehaviour
{
    public float seconds;

    private void OnEnable()
    {
        // Deactivating the object stops this coroutine, so re-enabling starts the full countdown
        // again.
        StartCoroutine(DestroyCoroutine());
    }

    private IEnumerator DestroyCoroutine()
    {
        yield return new WaitForSeconds(seconds);
        Destroy(gameObject);
    }
}
