/*
 * Lists the three volume channels: master, music and sound effects.
 */
namespace Assets.Scripts.Model
{
    public enum AudioVolumeType
    {
        Master,
        Music,
        Sfx,
    }
}
