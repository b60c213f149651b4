// Stand-in for the engine's (UnityEngine.Events) events: listeners added at run time, called in
// the order they were added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        /// <summary>
        /// Only listeners added with AddListener are called here, unlike Unity, whose UnityEvent
        /// also calls persistent listeners set in the inspector.
        /// </summary>
        [NonSerialized] private List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => (listeners ??= new List<UnityAction>()).Add(call);

        public void Invoke()
        {
            foreach (UnityAction call in (listeners ?? new List<UnityAction>()).ToArray()) call();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0>
    {
        [NonSerialized] private List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => (listeners ??= new List<UnityAction<T0>>()).Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in (listeners ?? new List<UnityAction<T0>>()).ToArray()) call(arg0);
        }
    }
}
