/*
 * Tracks whether the head trigger overlaps a collider tagged Floor. The jump controller reads this
 * to end a rising jump against a ceiling.
 */
using UnityEngine;

public class AlexHeadController : MonoBehaviour
{
    public bool Cealing { get; private set; } = false;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Floor"))
        {
            Cealing = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Floor"))
        {
            Cealing = false;
        }
    }
}
