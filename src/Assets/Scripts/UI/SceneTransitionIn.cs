/*
 * Incoming scene transition that registers itself as the static Instance and plays the "in"
 * trigger. Its public methods switch the pause menu and Alex's movement, swim, punch and
 * peticopter controllers off or on. It also sets a completion flag and raises a delegate when
 * CallTransitionFinishedListener is called. StartTransition calls none of these itself; they are
 * called from outside.
 */
using System.Collections;

using Assets.Scripts.Manager;

using UnityEngine;

namespace Assets.Scripts.UI
{
    public class SceneTransitionIn : SceneTransition
    {
        public delegate void SceneTransitionInFinished();

        public static SceneTransitionIn Instance { get; private set; }
        public bool TransitionFinished { get; private set; }
        public bool dontEnableAlexControl;

        public SceneTransitionInFinished sceneTransitionInFinished;

        protected override void Awake()
        {
            // Each new instance overwrites Instance, so the one that awoke last is registered.
            Instance = this;

            base.Awake();
        }

        public override void StartTransition()
        {
            Trigger("in");

            if (moveToAlex)
            {
                MoveToAlex();
            }
        }

        public void DisableAlexControlDelayed()
        {
            // The coroutine waits one frame before disabling control.
            StartCoroutine(DisableAlexControlCoroutine());
        }

        private IEnumerator DisableAlexControlCoroutine()
        {
            yield return null;

            DisableAlexControl();
        }

        public void EnableAlexControl()
        {
            // The pause menu is enabled again even when dontEnableAlexControl keeps Alex's
            // controllers off.
            Singleton<PauseManager>.Instance.PauseMenuAvailable = true;
            if (!dontEnableAlexControl)
            {
                SetAlexControl(true);
            }
        }

        public void CallTransitionFinishedListener()
        {
            TransitionFinished = true;
            // TransitionFinished is set before listeners run, so a listener that reads it sees
            // true.
            sceneTransitionInFinished?.Invoke();
        }

        public void DisableAlexControl()
        {
            Singleton<PauseManager>.Instance.PauseMenuAvailable = false;
            SetAlexControl(false);
        }

        public void SetAlexControl(bool enabled)
        {
            SetEnabledIfExists(AKUtils.AlexMovementController(), enabled);
            SetEnabledIfExists(AKUtils.AlexSwimController(), enabled);
            SetEnabledIfExists(AKUtils.AlexPunchController(), enabled);
            SetEnabledIfExists(AKUtils.AlexPeticopterController(), enabled);
        }

        private void SetEnabledIfExists(MonoBehaviour behaviour, bool enabled)
        {
            // Unity's bool conversion treats a missing or destroyed component as false, so absent
            // controllers are skipped.
            if (behaviour)
            {
                behaviour.enabled = enabled;
            }
        }
    }
}
