/*
 * Asset mapping keyboard keys to a remake sprite and a retro sprite, plus a list of keys that may
 * not be chosen; sprite lookup picks the style from the given flag or from
 * ModeSwapManager.RetroMode.
 */
using System.Collections.Generic;

using Assets.Scripts.Manager;
using Assets.Scripts.Model;

using Rewired;

using UnityEngine;

namespace Assets.Scripts.ScriptableObjects
{
    [CreateAssetMenu(fileName = "KeySpriteMapping", menuName = "Alex Kidd/KeySpriteMapping", order = 2)]
    public class KeySpriteMapping : ScriptableObject
    {
        public List<KeySprite> keySprites;
        public List<KeyboardKeyCode> forbiddenKeys;

        public Sprite ToSprite(KeyboardKeyCode keyCode)
        {
            return ToSprite(keyCode, ModeSwapManager.RetroMode);
        }

        public Sprite ToSprite(KeyboardKeyCode keyCode, bool retroMode)
        {
            // Only the first entry with this key is used.
            KeySprite keySprite = keySprites.Find(x => x.key == keyCode);

            if (!retroMode)
            {
                return keySprite.spriteRemake;
            }
            return keySprite.spriteRetro;
        }

        public bool IsKeyAllowed(KeyboardKeyCode keyboardKeyCode)
        {
            // A key is allowed only if it is not forbidden and has a sprite entry; a key found in
            // both lists is rejected, and so is a key found in neither.
            return !forbiddenKeys.Contains(keyboardKeyCode) && (keySprites.FindIndex(keySprite => keySprite.key == keyboardKeyCode) != -1);
        }
    }
}
