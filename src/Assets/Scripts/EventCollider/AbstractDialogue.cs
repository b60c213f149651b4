/*
 * Base for dialogue components. On Start each instance subscribes its UpdateLanguage to the
 * TranslationManager singleton's language-change delegate, and it unsubscribes on destroy, so
 * subclasses refresh their text whenever the language changes.
 */
using UnityEngine;
using UnityEngine.Events;
using Assets.Scripts.Manager;

namespace Assets.Scripts.EventCollider
{
    public abstract class AbstractDialogue : MonoBehaviour, IDialogue
    {
        public DialogueTrigger dialogueTrigger = DialogueTrigger.Pasive;
        public UnityEvent afterDialogueAction;
        public abstract void StartDialogue();
        public abstract void UpdateLanguage();

        /// <summary>
        /// Subclasses that override Start must call base.Start, or they never receive language
        /// updates.
        /// </summary>
        protected virtual void Start()
        {
            Singleton<TranslationManager>.Instance.updateLanguageDelegate += UpdateLanguage;
        }

        private void OnDestroy()
        {
            Singleton<TranslationManager>.Instance.updateLanguageDelegate -= UpdateLanguage;

        }

    }
}
