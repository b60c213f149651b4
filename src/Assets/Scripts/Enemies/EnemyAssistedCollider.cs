/*
 * Enables exactly one of two colliders from OptionsManager.AssistedCollision: the assisted
 * collider when the option is on, the original when it is off.
 */
using Assets.Scripts.Manager;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Enemies
{
    public class EnemyAssistedCollider : MonoBehaviour
    {
        [SerializeField] private Collider2D originalCollider;
        [SerializeField] private Collider2D assistedCollider;

        private IEnumerator Start()
        {
            // The option is read at the end of the first frame, not in Awake, and only once.
            yield return new WaitForEndOfFrame();
            originalCollider.enabled = !OptionsManager.AssistedCollision;
            assistedCollider.enabled = OptionsManager.AssistedCollision;
        }
    }
}
