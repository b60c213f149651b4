/*
 * Hides the linked prop on start and shows it again when this object is destroyed.
 */
using UnityEngine;

public class EnemyProp : MonoBehaviour
{
    [SerializeField] private GameObject prop;

    void Start()
    {
        prop.SetActive(false);
    }

    private void OnDestroy()
    {
        prop.SetActive(true);
    }
}
