/*
 * Hides the victory object on wake; Victory removes this curtain and reveals that object instead.
 */
using UnityEngine;

public class BossRushCurtain : MonoBehaviour
{
    [SerializeField] private GameObject victory = null;

    private void Awake()
    {
        victory.SetActive(false);
    }

    public void Victory()
    {
        // Destroy takes effect at the end of the frame, so the next line still runs.
        Destroy(gameObject);

        victory.SetActive(true);
    }
}
