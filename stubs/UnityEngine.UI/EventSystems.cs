// Stand-in for the engine's UI event system (UnityEngine.EventSystems): the current (enabled)
// EventSystem keeps the selected object and sends OnDeselect/OnSelect when it changes. The input
// module (stubs/Rewired/InputModule.cs) sends it Move and Submit.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.EventSystems
{
    public enum MoveDirection
    {
        Left,
        Up,
        Right,
        Down,
        None
    }

    public class BaseEventData
    {
    }

    public class AxisEventData : BaseEventData
    {
        public MoveDirection moveDir { get; internal set; }
    }

    public interface IEventSystemHandler
    {
    }

    public interface ISelectHandler : IEventSystemHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public interface IDeselectHandler : IEventSystemHandler
    {
        void OnDeselect(BaseEventData eventData);
    }

    public interface ISubmitHandler : IEventSystemHandler
    {
        void OnSubmit(BaseEventData eventData);
    }

    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void OnEnable() { }
        protected virtual void Start() { }
        protected virtual void OnDisable() { }
        protected virtual void OnDestroy() { }
    }

    public class EventSystem : UIBehaviour
    {
        private static readonly List<EventSystem> systems = new List<EventSystem>();
        [SerializeField] private GameObject firstSelectedGameObject;
        private GameObject selected;

        public static EventSystem current => systems.Count > 0 ? systems[0] : null;
        public GameObject currentSelectedGameObject => selected;

        protected override void OnEnable() => systems.Add(this);
        protected override void OnDisable() => systems.Remove(this);

        protected override void Start()
        {
            if (firstSelectedGameObject) SetSelectedGameObject(firstSelectedGameObject);
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == this.selected) return;
            GameObject previous = this.selected;
            this.selected = selected;
            if (previous) Execute<IDeselectHandler>(previous, h => h.OnDeselect(new BaseEventData()));
            if (selected) Execute<ISelectHandler>(selected, h => h.OnSelect(new BaseEventData()));
        }

        internal static void Execute<T>(GameObject target, System.Action<T> call)
        {
            foreach (Component c in target.components.ToList())
            {
                if (c is T handler && (!(c is Behaviour b) || b.isActiveAndEnabled)) call(handler);
            }
        }

        internal static void Reset() => systems.Clear();
    }
}
