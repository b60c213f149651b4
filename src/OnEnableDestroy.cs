/*
 * Each time this component is enabled, destroys the configured object.
 */
using UnityEngine;

public class OnEnableDestroy : MonoBehaviour
{
    [SerializeField] private GameObject gameObjectToDestoy = null;

    private void OnEnable()
    {
        Destroy(gameObjectToDestoy);
    }
}
