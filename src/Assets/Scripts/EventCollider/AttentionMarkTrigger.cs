/*
 * Shows an attention mark while the player stands inside this object's 2D trigger, and hides it
 * when the player leaves. Entering starts a coroutine that waits for the scene-in transition's
 * finished event, recorded in sceneTransitionFinished. It then activates the mark, clears the
 * animator's "out" flag and plays the show sound. Leaving stops any pending coroutine, sets "out"
 * and plays the hide sound. Awake caches the mark's Animator and this object's AudioSource, and
 * both later steps depend on them.
 */
using Assets.Scripts.UI;
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.EventCollider
{
    public class AttentionMarkTrigger : MonoBehaviour
    {
        [SerializeField] private GameObject attentionMark;
        [SerializeField] private AbstractSoundSwap attentionMarkShowSound;
        [SerializeField] private AbstractSoundSwap attentionMarkHideSound;

        private Animator attentionMarkAnimator;
        private AudioSource audioSource;

        /// <summary>
        /// Set once by the transition event and never reset, so every later entry shows the mark
        /// without waiting for another transition. It stays false if no SceneTransitionIn existed
        /// at Start, because then nothing sets it.
        /// </summary>
        private bool sceneTransitionFinished;

        private void Awake()
        {
            // Requires attentionMark to be assigned and to carry an Animator.
            attentionMarkAnimator = attentionMark.GetComponent<Animator>();
            audioSource = GetComponent<AudioSource>();
        }

        private void Start()
        {
            if (SceneTransitionIn.Instance)
            {
                // Subscribed only here, so unsubscribed in OnDestroy, not OnDisable: after a disable
                // and re-enable the mark still receives the event.
                SceneTransitionIn.Instance.sceneTransitionInFinished += OnTransitionFinished;
            }
        }

        private void OnTriggerEnter2D(Collider2D collider)
        {
            // Entry needs both the Player tag and an AlexMovementController component. Exit below
            // checks only the tag, so any Player-tagged collider that leaves hides the mark.
            if (collider.CompareTag("Player") && collider.TryGetComponent<AlexMovementController>(out _))
            {
                StartCoroutine(ShowAttentionMarkDelayed());
            }
        }

        private void OnTriggerExit2D(Collider2D collider)
        {
            if (collider.CompareTag("Player"))
            {
                // A mark still waiting for the transition is dropped, since the player has left.
                StopAllCoroutines();
                HideAttentionMark();
            }
        }

        private void OnDestroy()
        {
            if (SceneTransitionIn.Instance)
            {
                SceneTransitionIn.Instance.sceneTransitionInFinished -= OnTransitionFinished;
            }
        }

        private void OnTransitionFinished()
        {
            sceneTransitionFinished = true;
        }

        private IEnumerator ShowAttentionMarkDelayed()
        {
            // Entering before the transition ends queues the mark until then; leaving stops it.
            yield return new WaitUntil(() => sceneTransitionFinished);
            ShowAttentionMark();
        }

        private void ShowAttentionMark()
        {
            attentionMark.SetActive(true);
            // Clearing "out" lets a mark that was hidden earlier come back in when it is shown
            // again.
            attentionMarkAnimator.SetBool("out", false);
            AKUtils.PlaySoundIfNotNull(audioSource, attentionMarkShowSound);
        }

        private void HideAttentionMark()
        {
            // Guards against a mark that was never shown. While its GameObject is inactive the
            // animator is not active and enabled, so a hide before any show changes nothing and
            // plays no sound.
            if (attentionMarkAnimator && attentionMarkAnimator.isActiveAndEnabled)
            {
                attentionMarkAnimator.SetBool("out", true);
                AKUtils.PlaySoundIfNotNull(audioSource, attentionMarkHideSound);
            }
        }
    }
}
