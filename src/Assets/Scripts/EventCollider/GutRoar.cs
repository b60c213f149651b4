/*
 * Shows a dialogue once after the scene transition ends. While the dialogue has not been shown,
 * Start sets SceneTransitionIn's dontEnableAlexControl flag, and OnTransitionFinished starts the
 * dialogue.
 */
using Assets.Scripts.UI;
using UnityEngine;

namespace Assets.Scripts.EventCollider
{
    public class GutRoar : MonoBehaviour
    {
        [SerializeField] private AbstractDialogue dialogue;

        /// <summary>
        /// Static, so once it is set, later scenes and instances skip the dialogue.
        /// </summary>
        public static bool AlreadyShown { get; set; }

        private void Start()
        {
            if(!AlreadyShown)
            {
                SceneTransitionIn.Instance.dontEnableAlexControl = true;
            }

            // The handler is subscribed once in Start but removed in OnDisable.
            SceneTransitionIn.Instance.sceneTransitionInFinished += OnTransitionFinished;
        }

        private void OnDisable()
        {
            SceneTransitionIn.Instance.sceneTransitionInFinished -= OnTransitionFinished;
        }

        public void OnTransitionFinished()
        {
            if (!AlreadyShown)
            {
                dialogue.StartDialogue();
                // The flag is set after starting, so a second finish event is ignored.
                AlreadyShown = true;
            }
        }
    }
}
