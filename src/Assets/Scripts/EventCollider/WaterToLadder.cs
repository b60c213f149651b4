/*
 * Returns the world position of an inspector-set spawn transform through AlexPosition.
 */
using UnityEngine;

namespace Assets.Scripts.EventCollider
{
    public class WaterToLadder : MonoBehaviour
    {
        [SerializeField] private Transform alexSpawn;

        public Vector3 AlexPosition()
        {
            return alexSpawn.position;
        }
    }
}
