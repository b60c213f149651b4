/*
 * Exposes the singleton instance's world position, read through Instance.
 */
using Assets.Scripts.Manager;
using UnityEngine;

public class CameraLimit : Singleton<CameraLimit> {
    public Vector3 Position => Instance.transform.position;
}
