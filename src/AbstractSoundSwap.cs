/*
 * Returns the clip for the current sound mode. With no ModeSwapManager instance it always uses the
 * remake clip. Otherwise the manager's classicMode flag takes priority over the static RetroMode
 * flag.
 */
using Assets.Scripts.Manager;
using UnityEngine;

public abstract class AbstractSoundSwap : MonoBehaviour
{
    [Header("Classic")]
    public AudioClip classicSound;
    [Header("Retro")]
    public AudioClip retroSound;

    /// <summary>
    /// Supplies the remake clip. Each subclass decides how it is chosen.
    /// </summary>
    public abstract AudioClip RemakeSound();

    /// <summary>
    /// Example: with classicMode false and RetroMode true, the result is retroSound. With both
    /// false, it is RemakeSound().
    /// </summary>
    public AudioClip Clip()
    {
        if (Singleton<ModeSwapManager>.Instance == null)
        {
            return RemakeSound();
        }
        else
        {
           return Singleton<ModeSwapManager>.Instance.classicMode ?
                                                                       classicSound :
                                                                       ModeSwapManager.RetroMode ?
                                                                       retroSound :
                                                                       RemakeSound();
        }
    }
}
