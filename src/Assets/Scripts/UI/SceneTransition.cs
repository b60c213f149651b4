/*
 * Base for animated scene transitions: it caches the Animator, fires named triggers on it and can
 * move the transition to Alex's position.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace Assets.Scripts.UI
{
    public abstract class SceneTransition : MonoBehaviour
    {
        [SerializeField]
        [FormerlySerializedAs("moveToOnigiri")]
        protected bool moveToAlex;

        private Animator animator;

        public abstract void StartTransition();

        /// <summary>
        /// Subclasses that override Awake must call base.Awake; otherwise Trigger runs against a
        /// null animator.
        /// </summary>
        protected virtual void Awake()
        {
            this.animator = GetComponent<Animator>();
        }

        protected void Trigger(string id)
        {
            this.animator.SetTrigger(id);
        }

        protected void MoveToAlex()
        {
            this.transform.position = AKUtils.Alex().transform.position;
        }
    }
}
