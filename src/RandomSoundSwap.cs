using UnityEngine;

public class RandomSoundSwap : AbstractSoundSwap
{
    #region Serialized Fields

    [Header("Remake")]
    [SerializeField]
    private AudioClip[] remakeVariations = default;

    #endregion

    #region Private Fields

    private AudioClip lastClip = null;

    #endregion

    #region Public methods

    public override AudioClip RemakeSound()
    {
        AudioClip newClip = null;

        if (remakeVariations.Length != 0)
        {
            do
            {
                newClip = AKUtils.SystemRandomFromArray(remakeVariations);
            }
            while (remakeVariations.Length > 1 && lastClip == newClip);

            lastClip = newClip;
        }

        return newClip;
    }

    #endregion
}
