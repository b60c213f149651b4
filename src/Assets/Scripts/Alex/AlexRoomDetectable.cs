/*
 * Sets DungeonRoom.CurrentAlex to this GameObject after Start has yielded two frames.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Alex
{
    public class AlexRoomDetectable : MonoBehaviour
    {
        private IEnumerator Start()
        {
            yield return null;
            yield return null;
            DungeonRoom.CurrentAlex = gameObject;
        }
    }
}
