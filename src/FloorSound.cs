/// <summary>
/// A serializable pair of a name and its step sound.
/// </summary>
[System.Serializable]
public class FloorSound
{
    public string name;
    public AbstractSoundSwap stepSound;
}
