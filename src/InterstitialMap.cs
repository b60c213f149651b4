/*
 * Between-level map. Start shows only the child whose name equals SceneLoader.NextLevel, plays the
 * interstitial clip once and preloads the next level two frames later. When loadLevelWhenMusicEnds
 * is set, Update switches to the preloaded level as soon as the clip stops.
 */
using System.Collections;
using Assets.Scripts.Manager;
using UnityEngine;
using UnityEngine.Serialization;

public class InterstitialMap : MonoBehaviour
{
    [SerializeField]
    [FormerlySerializedAs("loadMapWhenMusicEnds")]
    private bool loadLevelWhenMusicEnds;

    private AudioSource audioSource;
    private AbstractSoundSwap interstitialMusic;

    private IEnumerator Start()
    {
        audioSource = GetComponent<AudioSource>();
        interstitialMusic = GetComponent<AbstractSoundSwap>();
        ShowLevelArrow();
        PlayMusic();

        yield return new WaitForEndOfFrame();
        yield return null;

        SceneLoader.Instance.PreloadNextLevel();
    }

    private void Update()
    {
        if (loadLevelWhenMusicEnds && !audioSource.isPlaying)
        {
            SceneLoader.Instance.LoadPreloadedLevel();
        }
    }

    void ShowLevelArrow()
    {
        // The result includes this object's own transform at index 0, which the loop skips, plus
        // active descendants at any depth; inactive ones are left out.
        Transform[] levels = GetComponentsInChildren<Transform>();

        for (int i = 1; i < levels.Length; i++)
        {
            levels[i].gameObject.SetActive(levels[i].name == SceneLoader.NextLevel);
        }
    }

    void PlayMusic()
    {
        audioSource.PlayOneShot(interstitialMusic.Clip());
    }
}
