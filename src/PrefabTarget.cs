/*
 * A serializable pair of a prefab and a target transform.
 */
using UnityEngine;

[System.Serializable]
public class PrefabTarget
{
    public GameObject prefab;
    public Transform target;
}
