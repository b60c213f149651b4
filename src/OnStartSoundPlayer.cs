/*
 * On start, plays every configured sound through this object's AudioSource, in array order.
 */
using UnityEngine;

public class OnStartSoundPlayer : MonoBehaviour
{
    [SerializeField]
    private AbstractSoundSwap[] sounds = null;

    private void Start()
    {
        AudioSource source = GetComponent<AudioSource>();
        for (int i = 0; i < sounds.Length; i++)
        {
            AKUtils.PlaySoundIfNotNull(source, sounds[i]);
        }
    }
}
