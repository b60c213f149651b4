// Stand-in for the engine's (UnityEngine) object model: Object with the engine's null rule,
// GameObject, Component, Behaviour, MonoBehaviour, Transform, ScriptableObject and the inspector
// attributes. Messages and frames are run by Runtime.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] private string objectName;

        /// <summary>A component's name is its object's, as in the engine.</summary>
        public string name
        {
            get => this is Component c && c.owner is not null ? c.owner.name : objectName;
            set
            {
                if (this is Component c && c.owner is not null) c.owner.name = value;
                else objectName = value;
            }
        }

        /// <summary>A destroyed object compares equal to null, as in the engine.</summary>
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        /// <summary>
        /// Only the name is returned here, unlike Unity, whose ToString also adds the object's type
        /// in parentheses after the name.
        /// </summary>
        public override string ToString() => name;

        public static void Destroy(Object obj) => Runtime.DestroyLater(obj, 0);
        public static void Destroy(Object obj, float t) => Runtime.DestroyLater(obj, t);
        public static void DontDestroyOnLoad(Object target) => Runtime.DontDestroyOnLoad(target);
        public static T FindObjectOfType<T>() where T : Object => Runtime.Find<T>(false).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Runtime.Find<T>(false).ToArray();
        public static T Instantiate<T>(T original) where T : Object => Cloner.Instantiate(original, null, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Cloner.Instantiate(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Cloner.Instantiate(original, null, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Cloner.Instantiate(original, parent, position, rotation);
    }

    /// <summary>An asset holding data; not part of a scene.</summary>
    public class ScriptableObject : Object
    {
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeSelf = true;
        [NonSerialized] internal int sceneHandle;
        [NonSerialized] internal bool isPrefab;
        [NonSerialized] internal readonly int order;
        private string tagName = "Untagged";
        public int layer;

        /// <summary>A new active object in the active scene; a RectTransform among the components replaces its Transform.</summary>
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            order = Runtime.NextOrder();
            Transform t = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            t.gameObject = this;
            t.order = Runtime.NextOrder();
            this.components.Add(t);
            Runtime.Register(this);
            foreach (Type type in components.Where(c => c != typeof(RectTransform))) Runtime.AddComponent(this, type);
        }

        public Transform transform => (Transform)components[0];
        /// <summary>
        /// Any string is accepted as a tag here, unlike Unity, which throws when the tag being set
        /// is not defined in the project's tag list.
        /// </summary>
        public string tag { get => tagName; set => tagName = value; }
        public bool activeInHierarchy => !destroyed && activeInChain && !transform.Root.owner.isPrefab;
        internal bool activeInChain => activeSelf && (transform.parent is null || transform.parent.gameObject.activeInChain);
        public bool CompareTag(string tag) => tagName == tag;

        public T AddComponent<T>() where T : Component => (T)Runtime.AddComponent(this, typeof(T));

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => transform.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => transform.GetComponentsInChildren<T>();
        public bool TryGetComponent<T>(out T component) { component = GetComponent<T>(); return component != null; }

        public void SetActive(bool value) => Runtime.SetActive(this, value);

        /// <summary>
        /// The name is matched whole against each object's name here, unlike Unity, which reads a
        /// name that contains '/' as a path through the hierarchy.
        /// </summary>
        public static GameObject Find(string name) => Runtime.Find<GameObject>(false).FirstOrDefault(g => g.name == name);
        public static GameObject FindGameObjectWithTag(string tag) => Runtime.Find<GameObject>(false).FirstOrDefault(g => g.CompareTag(tag));
        public static GameObject[] FindGameObjectsWithTag(string tag) => Runtime.Find<GameObject>(false).Where(g => g.CompareTag(tag)).ToArray();
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;
        [NonSerialized] internal int order;

        public GameObject gameObject { get => owner; internal set => owner = value; }
        public Transform transform => owner.transform;
        public string tag { get => owner.tag; set => owner.tag = value; }
        public bool CompareTag(string tag) => owner.CompareTag(tag);
        public T GetComponent<T>() => owner.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => owner.TryGetComponent(out component);
        public T[] GetComponents<T>() => owner.components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => Walk(transform, includeInactive).SelectMany(t => t.owner.components.OfType<T>()).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => Walk(transform, false).SelectMany(t => t.owner.components.OfType<T>()).ToArray();
        public T GetComponentInParent<T>() => GetComponentsInParent<T>().FirstOrDefault();
        public T[] GetComponentsInParent<T>()
        {
            List<T> found = new List<T>();
            for (Transform t = transform; t is not null; t = t.parent)
            {
                if (t.owner.activeInChain) found.AddRange(t.owner.components.OfType<T>());
            }
            return found.ToArray();
        }

        private static IEnumerable<Transform> Walk(Transform t, bool includeInactive)
        {
            if (!includeInactive && !t.owner.activeInChain) yield break;
            yield return t;
            foreach (Transform child in t.children.ToList())
            {
                foreach (Transform d in Walk(child, includeInactive)) yield return d;
            }
        }
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                Runtime.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled => isEnabled && owner != null && owner.activeInHierarchy && !destroyed;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool started;
        [NonSerialized] internal bool enableSent;

        public Coroutine StartCoroutine(IEnumerator routine) => Runtime.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) => Runtime.StopCoroutine(this, routine, null);
        public void StopCoroutine(IEnumerator routine) => Runtime.StopCoroutine(this, null, routine);
        public void StopAllCoroutines() => Runtime.StopCoroutine(this, null, null);
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;
        internal Transform Root => parentTransform is null ? this : parentTransform.Root;
        public bool IsChildOf(Transform parent) => ReferenceEquals(this, parent) || parentTransform is not null && parentTransform.IsChildOf(parent);
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// A root transform always gives 0 here, and SetSiblingIndex leaves a root where it is,
        /// unlike Unity, which keeps an order among the root objects of a scene.
        /// </summary>
        public int GetSiblingIndex() => parentTransform is null ? 0 : parentTransform.children.IndexOf(this);
        public void SetSiblingIndex(int index)
        {
            if (parentTransform is null) return;
            parentTransform.children.Remove(this);
            parentTransform.children.Insert(Math.Min(Math.Max(index, 0), parentTransform.children.Count), this);
        }

        public Vector3 lossyScale => parentTransform is null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale);
        public Quaternion rotation
        {
            get => parentTransform is null ? localRotation : parentTransform.rotation * localRotation;
            set
            {
                // A zero quaternion (new Quaternion()) counts as no rotation.
                if (value.x == 0 && value.y == 0 && value.z == 0 && value.w == 0) value = Quaternion.identity;
                localRotation = parentTransform is null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
            }
        }

        public Vector3 position
        {
            get => parentTransform is null ? localPosition : parentTransform.TransformPoint(localPosition);
            set => localPosition = parentTransform is null ? value : parentTransform.InverseTransformPoint(value);
        }

        internal Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector3 local = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(s.x != 0 ? local.x / s.x : 0, s.y != 0 ? local.y / s.y : 0, s.z != 0 ? local.z / s.z : 0);
        }

        /// <summary>Keeps the world position, as the engine's SetParent does.</summary>
        public void SetParent(Transform newParent)
        {
            if (ReferenceEquals(newParent, parentTransform)) return;
            Vector3 world = position;
            Quaternion worldRotation = rotation;
            bool wasActive = owner.activeInHierarchy;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (newParent is not null) owner.sceneHandle = newParent.owner.sceneHandle;
            // Only world position and rotation are restored, and localScale is left as it was, so
            // the world scale changes with the new parent's scale, unlike Unity, which with
            // worldPositionStays also adjusts the local scale so that the world scale is kept.
            position = world;
            rotation = worldRotation;
            Runtime.HierarchyChanged(owner, wasActive);
        }

        public void Translate(Vector3 translation) => position += rotation * translation;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        public void Rotate(float xAngle, float yAngle, float zAngle) => localRotation = localRotation * Quaternion.Euler(xAngle, yAngle, zAngle);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.Axis(axis.normalized.x, axis.normalized.y, axis.normalized.z, angle);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
    }

    public class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal,
            Vertical
        }

        /// <summary>Layout: nothing is drawn, and the game reads no size back.</summary>
        public void SetSizeWithCurrentAnchors(Axis axis, float size) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : Attribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class MinAttribute : Attribute
    {
        public MinAttribute(float min) { }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TextAreaAttribute : Attribute
    {
        public TextAreaAttribute() { }
        public TextAreaAttribute(int minLines, int maxLines) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public RequireComponent(Type type) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class FormerlySerializedAsAttribute : System.Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}
