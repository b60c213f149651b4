/*
 * Plays each listed sound at this object's position when it is destroyed, unless the application
 * is quitting or SceneLoader is loading a level.
 */
using Assets.Scripts.Manager;
using UnityEngine;

namespace Assets.Scripts.Destroyer
{
    public class OnDestroyPlaySounds : MonoBehaviour
    {
        [SerializeField] private AbstractSoundSwap[] sounds = default;

        private bool quittingApp = default;

        private void OnApplicationQuit()
        {
            quittingApp = true;
        }

        private void OnDestroy()
        {
            // The quit flag is checked first, so SceneLoader.Instance is not read during shutdown.
            if (!quittingApp && !Singleton<SceneLoader>.Instance.LoadingLevel)
            {
                foreach (AbstractSoundSwap sound in sounds)
                {
                    AudioManager.Instance.PlaySoundInPosition(sound, transform.position);
                }
            }
        }
    }
}
