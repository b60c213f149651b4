/*
 * Sets the global listener volume back to full when this object awakens, whatever lowered it
 * before.
 */
using UnityEngine;

public class AudioListenerResetter : MonoBehaviour
{
    void Awake()
    {
        AudioListener.volume = 1;
    }
}
