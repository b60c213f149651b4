/*
 * Destroying this object also destroys its parent's GameObject, so a parent must exist.
 */
using UnityEngine;

namespace Assets.Scripts.Destroyer
{
    public class OnDestroyDestroyParent : MonoBehaviour
    {
        private void OnDestroy()
        {
            Destroy(transform.parent.gameObject);
        }
    }
}
