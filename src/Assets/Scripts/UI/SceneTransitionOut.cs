/*
 * Outgoing scene transition: plays the "out" trigger, can freeze time, blocks the pause menu and
 * fades the global audio volume to zero. LoadScene restores the time scale if it was frozen, then
 * asks SceneLoader to load the next scene.
 */
using System.Collections;

using Assets.Scripts.Manager;

using UnityEngine;

namespace Assets.Scripts.UI
{
    public class SceneTransitionOut : SceneTransition
    {
        [SerializeField]
        private bool freezeGame;

        [SerializeField]
        private float volumeFadeTime = 1.0f;

        public override void StartTransition()
        {
            Trigger("out");

            if (moveToAlex)
            {
                MoveToAlex();
            }

            if (freezeGame)
            {
                Time.timeScale = 0;
            }

            // The PauseManager singleton may be absent here, so it is checked before use.
            if (Singleton<PauseManager>.Instance)
            {
                Singleton<PauseManager>.Instance.PauseMenuAvailable = false;
            }

            StartCoroutine(VolumeFade());
        }

        public void LoadScene()
        {
            if (freezeGame)
            {
                Time.timeScale = 1;
            }

            Singleton<SceneLoader>.Instance.LoadSceneAfterTransition();
        }

        private IEnumerator VolumeFade()
        {
            float volume = 1.0f;
            while (volume > 0f)
            {
                // Unscaled time keeps the fade running while timeScale is 0. With volumeFadeTime 1
                // at 60 fps, each step is about 0.0167, so volume reaches 0 after about 60 frames.
                volume = Mathf.Clamp01(volume - Time.unscaledDeltaTime / volumeFadeTime);
                AudioListener.volume = volume;
                yield return null;
            }
        }
    }
}
