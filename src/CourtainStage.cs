/*
 * Plays the PlayableDirector on this object when the scene starts, unless the scene was entered
 * from the shop.
 */
using UnityEngine;
using UnityEngine.Playables;

public class CourtainStage : MonoBehaviour
{
    PlayableDirector playableDirector;

    void Awake()
    {
        playableDirector = GetComponent<PlayableDirector>();
    }

    void Start()
    {
        if(!Assets.Scripts.Manager.SceneLoader.ComingFromShop)
            playableDirector.Play();
    }
}
