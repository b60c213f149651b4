using System;
using System.Collections;
using System.Linq;
using Headless;
using UnityEngine;

/// <summary>
/// Small helpers that build objects the way the scene files would hold them: a name, a parent,
/// components, and serialized fields set before the scene wakes.
/// </summary>
public static class Kit
{
    public static GameObject Obj(string name, Transform parent = null, bool active = true)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent);
        go.SetActive(active);
        return go;
    }

    public static GameObject Obj(string name, GameObject parent, bool active = true) => Obj(name, parent.transform, active);

    /// <summary>Adds a component and sets its fields, given as name/value pairs.</summary>
    public static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        T component = go.AddComponent<T>();
        return Fields(component, fields);
    }

    public static T Fields<T>(T target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2) Engine.Set(target, (string)fields[i], fields[i + 1]);
        return target;
    }

    public static T Asset<T>(string name, params object[] fields) where T : UnityEngine.Object => Fields(Engine.Asset<T>(name), fields);

    public static GameObject At(this GameObject go, float x, float y)
    {
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    /// <summary>A list of a (possibly private) serializable type, filled from field/value lists.</summary>
    public static IList ListOf(Type owner, string typeName, params object[][] items)
    {
        Type type = owner.GetNestedType(typeName, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Public);
        IList list = (IList)System.Activator.CreateInstance(typeof(System.Collections.Generic.List<>).MakeGenericType(type));
        foreach (object[] fields in items) list.Add(Fields(System.Activator.CreateInstance(type, true), fields));
        return list;
    }

    public static T Find<T>(string name) where T : Component =>
        UnityEngine.Resources.FindObjectsOfTypeAll<T>().First(c => c.gameObject.name == name);
}
