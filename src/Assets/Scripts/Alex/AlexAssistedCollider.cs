/*
 * An empty component with no fields or methods of its own.
 */
using UnityEngine;

namespace Assets.Scripts.Alex
{
    public class AlexAssistedCollider : MonoBehaviour
    {

    }
}
