/*
 * Pairs a Diet with its remake-style animator and retro-style sprite, marked serializable.
 */
using UnityEngine;

namespace Assets.Scripts.Model
{
    [System.Serializable]
    public struct DietIcon
    {
        public Diet diet;
        public RuntimeAnimatorController remakeAnimator;
        public Sprite retroSprite;
    }
}
