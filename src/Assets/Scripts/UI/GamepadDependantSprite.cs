/*
 * Shows the button prompt sprite that matches the active input device and the retro or remake
 * mode. The sprite goes to a SpriteRenderer if present, otherwise to a UI Image. It is chosen
 * again on enable, on each device change from GamepadTypeManager, on each remap event from
 * KeyboardRemappingManager, and whenever Swap is called. Switch, Xbox and both PlayStation types
 * have fixed sprite pairs; any other type gets keyboard art, optionally looked up from the key
 * currently bound to an action.
 */
using Assets.Scripts.Manager;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.Scripts.UI {
    public class GamepadDependantSprite : AbstractSwap {
        public static string currentControllerName;

        [SerializeField]
        private bool useAssociatedAction;

        [SerializeField]
        private KeyboardAction associatedAction;

        [SerializeField]
        private Sprite keyboardRemake;

        [SerializeField]
        private Sprite keyboardRetro;

        [SerializeField]
        private Sprite switchRemake;

        [SerializeField]
        private Sprite switchRetro;

        [SerializeField]
        private Sprite xboxRemake;

        [SerializeField]
        private Sprite xboxRetro;

        [SerializeField]
        private Sprite playStationRemake;

        [SerializeField]
        private Sprite playStationRetro;

        private SpriteRenderer spriteRenderer;

        private Image image;

        protected override void Awake () {
            base.Awake();
            spriteRenderer = GetComponent<SpriteRenderer>();
            image = GetComponent<Image>();
            GamepadTypeManager.Instance.gamepadChangedDelegate += ChangeSprite;
            // Subscribes to remap events only when a KeyboardRemappingManager exists; OnDestroy
            // checks the same way before unsubscribing.
            if (KeyboardRemappingManager.Instance) {
                KeyboardRemappingManager.Instance.keyboardKeyMappedDelegate += RefreshSprite;
            }
        }

        protected override void OnEnable () {
            base.OnEnable();
            ChangeSprite(GamepadTypeManager.Instance.CurrentGamepad());
        }

        protected override void OnDestroy () {
            base.OnDestroy();
            GamepadTypeManager.Instance.gamepadChangedDelegate -= ChangeSprite;
            if (KeyboardRemappingManager.Instance) {
                KeyboardRemappingManager.Instance.keyboardKeyMappedDelegate -= RefreshSprite;
            }
        }

        private void RefreshSprite () {
            ChangeSprite(GamepadTypeManager.Instance.CurrentGamepad());
        }

        private void ChangeSprite (GamepadTypeManager.GamepadType gamepadType) {
            switch (gamepadType) {
                case GamepadTypeManager.GamepadType.NintendoSwitch: {
                    ChangeSprite(switchRemake, switchRetro);
                    break;
                }
                case GamepadTypeManager.GamepadType.MicrosoftXbox: {
                    ChangeSprite(xboxRemake, xboxRetro);
                    break;
                }
                case GamepadTypeManager.GamepadType.SonyPlayStationDualShock:
                case GamepadTypeManager.GamepadType.SonyPlayStationDualSense: {
                    ChangeSprite(playStationRemake, playStationRetro);
                    break;
                }
                // Every type not listed above, keyboard included, falls back to keyboard art.
                default: {
                    SetKeyboardSprite();
                    break;
                }
            }
        }

        /// <summary>
        /// RetroMode is read at call time, so rerunning the selection through Swap follows a mode
        /// change.
        /// </summary>
        private void ChangeSprite (Sprite remakeSprite, Sprite retroSprite) {
            if (ModeSwapManager.RetroMode) {
                SetSprite(retroSprite);
            } else {
                SetSprite(remakeSprite);
            }
        }

        private void SetKeyboardSprite () {
            // The key currently mapped to associatedAction in OptionsManager.KeyboardMap decides
            // the sprite, so a remapped key shows its new key; otherwise the fixed keyboard pair
            // is used.
            if (useAssociatedAction) {
                SetSprite(KeyboardRemappingManager.Instance.KeySpriteMapping.ToSprite(OptionsManager.KeyboardMap.GetKeyCode(associatedAction), ModeSwapManager.RetroMode));
            } else {
                ChangeSprite(keyboardRemake, keyboardRetro);
            }
        }

        public override void Swap () {
            ChangeSprite(GamepadTypeManager.Instance.CurrentGamepad());
        }

        /// <summary>
        /// A SpriteRenderer takes priority over an Image; with neither present the sprite is not
        /// applied.
        /// </summary>
        private void SetSprite (Sprite sprite) {
            if (spriteRenderer) {
                spriteRenderer.sprite = sprite;
            } else if (image) {
                image.sprite = sprite;
            }
        }
    }
}
