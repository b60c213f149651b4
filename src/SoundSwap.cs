using UnityEngine;

public class SoundSwap : AbstractSoundSwap
{
    #region Serialized Fields

    [Header("Remake")]
    [SerializeField]
    private AudioClip remakeSound = default;

    #endregion

    #region Public methods

    public override AudioClip RemakeSound()
    {
        return remakeSound;
    }

    #endregion
}
