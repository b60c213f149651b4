/*
 * When the propeller touches a red bubble, a destroyable or the floor, it explodes the parent
 * craft and disables itself. Because trigger events still reach disabled components, the
 * isActiveAndEnabled check is what keeps later contacts from calling Explode again.
 */
using UnityEngine;

public class AlexPeticopterPropellerController : MonoBehaviour
{
    private AlexPeticopterController alexPeticopter;

    private void Start()
    {
        alexPeticopter = GetComponentInParent<AlexPeticopterController>();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (isActiveAndEnabled)
        {
            if (collision.CompareTag("Red Bubble") || collision.CompareTag("Destroyable") || collision.CompareTag("Floor"))
            {
                alexPeticopter.Explode();
                enabled = false;
            }
        }
    }
}
