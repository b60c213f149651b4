/*
 * Maps a Rewired keyboard key to its remake-style and retro-style sprites, marked serializable.
 */
using Rewired;
using UnityEngine;

namespace Assets.Scripts.Model
{
    [System.Serializable]
    public struct KeySprite
    {
        public KeyboardKeyCode key;
        public Sprite spriteRemake;
        public Sprite spriteRetro;
    }
}
