/*
 * Asset holding alternative clips. Each request draws one through AKUtils.RandomFromArray.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "SoundVariations", menuName = "Alex Kidd/Audio/Sound Variations", order = 1)]
public class SoundVariations : ScriptableObject
{
    [SerializeField] private AudioClip[] sounds;

    public AudioClip RandomVariation()
    {
        return AKUtils.RandomFromArray(sounds);
    }
}
