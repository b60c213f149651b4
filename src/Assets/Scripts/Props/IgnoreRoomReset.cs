/*
 * Empty marker component; being attached to an object is all it expresses.
 */
using UnityEngine;

namespace Assets.Scripts.Props
{
    public class IgnoreRoomReset : MonoBehaviour
    {
    }
}
