/*
 * Destroys every inspector-listed component when DestroyComponents is called; Unity applies each
 * Destroy at the end of the frame.
 */
using UnityEngine;

namespace Assets.Scripts.Destroyer
{
    public class ComponentDestroyer : MonoBehaviour
    {
        [SerializeField] private Component[] componentsToDestroy;

        public void DestroyComponents()
        {
            foreach (Component component in componentsToDestroy)
            {
                Destroy(component);
            }
        }
    }
}
