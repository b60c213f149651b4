/*
 * Offers a public method that starts a timed shake on the CameraShake singleton.
 */
using Assets.Scripts.Manager;
using UnityEngine;

public class Shaker : MonoBehaviour
{
    public void PerformShake()
    {
        CameraShake.Instance.Shake();
    }
}
