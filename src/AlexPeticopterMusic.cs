/*
 * Starts the peticopter music once, when the object starts.
 */
using UnityEngine;

public class AlexPeticopterMusic : MonoBehaviour
{
    void Start()
    {
        AudioManager.Instance.PlayPeticopterMusic();
    }
}
