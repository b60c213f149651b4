/*
 * When the bumper touches a red bubble or the floor, the whole motorbike is replaced with the
 * on-foot prefab at the same position and the main music is restored.
 */
using UnityEngine;

public class AlexMotorbikeBumperController : MonoBehaviour
{
    [SerializeField] private GameObject alexMotorbike;
    [SerializeField] private GameObject alexPrefab;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (isActiveAndEnabled)
        {
            if (collision.CompareTag("Red Bubble") || collision.CompareTag("Floor"))
            {
                AudioManager.Instance.PlayMainMusic();
                // Unity still sends trigger events to disabled components, so disabling here
                // together with the isActiveAndEnabled check stops a second contact from spawning
                // another prefab.
                enabled = false;
                Instantiate(alexPrefab, alexMotorbike.transform.position, new Quaternion());
                Destroy(alexMotorbike);
            }
        }
    }
}
