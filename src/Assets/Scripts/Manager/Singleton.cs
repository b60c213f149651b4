/*
 * A generic base that gives each manager type one static Instance. The first Awake claims it, and
 * any later duplicate logs a warning and destroys only its own component, leaving its GameObject
 * in place.
 */
using UnityEngine;
using Assets.Scripts.Manager;

namespace Assets.Scripts.Manager
{
    public abstract class Singleton<T> : MonoBehaviour where T : Singleton<T>
    {
        public static T Instance { get; private set; }

        protected virtual void Awake()
        {
            if (Instance != null)
            {
                Debug.LogWarning("There are more than one instance of type " + GetType());
                Destroy(this); // Destroy the managed script
                return;
            }
            Instance = (T)this;
        }
    }
}
