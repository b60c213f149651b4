/*
 * Fires the cached Animator's "show" trigger when Show is called.
 */
using UnityEngine;

namespace Assets.Scripts.UI
{
    public class SwapProhibitionIcon : MonoBehaviour
    {
        private Animator animator;

        private void Awake()
        {
            animator = GetComponent<Animator>();
        }

        public void Show()
        {
            animator.SetTrigger("show");
        }
    }
}
