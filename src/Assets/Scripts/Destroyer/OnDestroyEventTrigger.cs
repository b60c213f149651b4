/*
 * Invokes the inspector UnityEvent when this object is destroyed, except while SceneLoader reports
 * a level loading or after OnApplicationQuit has set the quit flag.
 */
using Assets.Scripts.Manager;
using UnityEngine;
using UnityEngine.Events;

namespace Assets.Scripts.Destroyer
{
    public class OnDestroyEventTrigger : MonoBehaviour
    {
        [SerializeField] private UnityEvent events;

        private bool appQuitting;

        private void OnApplicationQuit()
        {
            appQuitting = true;
        }

        private void OnDestroy()
        {
            if (!Singleton<SceneLoader>.Instance.LoadingLevel && !appQuitting)
            {
                events?.Invoke();
            }
        }
    }
}
